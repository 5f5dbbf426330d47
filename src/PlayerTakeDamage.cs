using UnityEngine;
using System.Collections;

public class PlayerTakeDamage : MonoBehaviour
{

    public static bool draw = true; //Turns on and off GUI layout visibility. (camera clipping issues, etc.)

    public AudioClip sound; //Self-explanatory.
    public float health; //Current health.
    public float maxHealth; //Maximum health.
    private float mercy; //Mercy duration.
    public float mercyDuration; //Maximum mercy duration.

    #region Latest checkpoint
    /// <summary> Position of the latest passed level checkpoint. </summary>
    [HideInInspector] public Vector3 checkpoint;
    #endregion

    #region GUI
    public Texture2D barIcon = null;
    public Texture2D barTexture = null;
    public Texture2D barBkg = null;
    public Texture2D barFrg = null;

    public Rect barIconPos;
    public Rect barTexturePos;
    public Rect barBkgPos;
    public Rect barFrgPos;
    #endregion

    private void Start()
    {
        GameMaster.playerTakeDamage = this;

        checkpoint = transform.position;
    }

    public void TakeDamage(float damage)
    {

        // The Min keeps health from going below zero. For example, 1 damage at 0.5 health leaves
        // 0.
        health -= Mathf.Min(damage, health);

        // The hit sound plays every time, even on a fatal hit.
        AudioSource.PlayClipAtPoint(sound, transform.position, GameMaster.gameVolume.gameSFXVolume / 10f);

        mercy = mercyDuration;

        // At zero health, input is forced neutral, and the death sequence waits 2 s before a life
        // is lost.
        if (health <= 0)
        {
            GameMaster.playerMovement.ForceInput(0, 0, false, false);
            StartCoroutine(Die(2));
        }

        // A new blink coroutine starts on every hit. While mercy is above zero, further hits are
        // already blocked.
        StartCoroutine(MercyCooldown());

    }

    public void Heal(float healing)
    {
        health += Mathf.Min(healing, maxHealth - health);
    }

    public void Recover()
    {

        health = maxHealth;
        // Recovery sets 2 s of mercy and restarts the blink coroutine, so only one counts it down.
        mercy = 2;
        StopAllCoroutines();
        StartCoroutine(MercyCooldown());
    }

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (mercy <= 0)
        { //If under mercy time, does not take damage.
            if (hit.collider.name == "Spikes" || hit.collider.name == "Water Damage")
            {
                // Damage only counts when moving downward onto the hazard, matching the knockback
                // condition in PlayerMovement.
                if (Vector3.Dot(hit.moveDirection, hit.transform.up) < -0.1)
                { //Checks if the character is hitting the object from above, allowing the "safe hit" effect.

                    TakeDamage(1);
                }
            }
        }
    }

    #region OnTriggerEnter

    /// <summary> On character collider trigger enter. </summary>
    /// <param name="collider">The Collider collider which triggered OnTriggerEnter.</param>
    void OnTriggerEnter(Collider collider)
    {
        if (collider.name == "InstantDeathPlane")
        { //Level world's death zone
            StartCoroutine(Die(0));
        }
        else if (collider.name == "Enemy Damage" && mercy <= 0) //Enemy and Mercy 0
        { //Enemy body collider, takes damage on state of mercy = 0
            TakeDamage(1);
        }
    }

    #endregion

    #region MercyCooldown

    /// <summary> Bliks and refrains the character from taking damage for a little bit. (Mercy) </summary>
    IEnumerator MercyCooldown()
    {
        SkinnedMeshRenderer playerRenderer = GetComponentInChildren<SkinnedMeshRenderer>();

        float blinkInterval = 0;
        while (mercy > 0)
        {

            mercy -= Mathf.Min(Time.deltaTime, mercy);

            blinkInterval += Time.deltaTime;
            playerRenderer.material.color = new Color(1, 1, 1, 0.5f + 0.5f * Mathf.Sin((blinkInterval - 0.5f) * 18)); //Bliking effect

            yield return true;
        }

        playerRenderer.material.color = Color.white; //Guarantees restoration of opacity

    }

    #endregion

    #region Die

    /// <summary> Coroutine for PlayerMovement class respawning. </summary>
    private IEnumerator Die(float waitForSeconds)
    {
        GameMaster.playerAnimation.Animate("Dying");

        // A large mercy value blocks damage during the dying delay. Recover resets it to 2.
        mercy = 100; //No further damage while dying.

        yield return new WaitForSeconds(waitForSeconds);

        GameMaster.playerLives.LoseLife();
    }

    #endregion

    #region GUI Draw

    /// <summary> Draws the GUILayout bit. </summary>
    void OnGUI()
    {
        if (draw)
        {
            GUI.depth = 3;

            #region Health bar

            GUI.color = Color.white;
            GUI.DrawTexture(barBkgPos, barBkg, ScaleMode.ScaleToFit);
            // The bar width scales with health / maxHealth. For example, 3 of 4 health fills three
            // quarters.
            GUI.DrawTexture(new Rect(barTexturePos.x, barTexturePos.y, barTexturePos.width * health / maxHealth, barTexturePos.height), barTexture, ScaleMode.StretchToFill);
            GUI.DrawTexture(barFrgPos, barFrg, ScaleMode.ScaleToFit);
            GUI.DrawTexture(barIconPos, barIcon, ScaleMode.ScaleToFit);
            #endregion
        }
    }

    #endregion

}
