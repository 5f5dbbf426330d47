/*
 * Unlocks debug cheats when F, O, L, H and A are typed in order, then maps number and sign keys to
 * changes in health, jump power, float time and time scale. Update steps through the sequence
 * stored in next. The last key sets cheatsEnabled and fetches the player's movement and damage
 * components from GameMaster.player, which the cheat branches then write to.
 */
using UnityEngine;

public class CheatCodes : MonoBehaviour
{
    public bool cheatsEnabled = false;
    private PlayerMovement movement;
    private PlayerTakeDamage damage;
    /// <summary>
    /// Key expected next in the unlock sequence. Only GetKeyDown(next) is tested, so pressing any
    /// other key is ignored and does not reset progress.
    /// </summary>
    private KeyCode next = KeyCode.F;

	void Update ()
    {
        if(cheatsEnabled)
        {
            if(Input.GetKeyDown(KeyCode.Alpha7))
            {
                damage.maxHealth = 999999.0f;
                damage.health = damage.maxHealth;
            }
            else if(Input.GetKeyDown(KeyCode.Alpha8))
            {
                movement.jumpPower -= 5.0f;
            }
            else if(Input.GetKeyDown(KeyCode.Alpha9))
            {
                movement.jumpPower += 5.0f;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                movement.floatTime = movement.maxFloatTime;
            }
            else if (Input.GetKeyDown(KeyCode.Equals))
            {
                Time.timeScale *= 2.0f;
            }
            else if (Input.GetKeyDown(KeyCode.Minus))
            {
                // Halves the time scale, so 1.0 becomes 0.5 and then 0.25.
                Time.timeScale -= Time.timeScale / 2.0f;
            }
        }
        else if(Input.GetKeyDown(next))
        {
            switch(next)
            {
                case KeyCode.F:
                    next = KeyCode.O;
                    break;
                case KeyCode.O:
                    next = KeyCode.L;
                    break;
                case KeyCode.L:
                    next = KeyCode.H;
                    break;
                case KeyCode.H:
                    next = KeyCode.A;
                    break;
                case KeyCode.A:
                    Debug.Log("Cheats enabled!");
                    cheatsEnabled = true;
                    // The components are looked up once, at unlock, so GameMaster.player must
                    // exist by then.
                    if(movement == null)
                    {
                        movement = GameMaster.player.GetComponent<PlayerMovement>();
                    }
                    if(damage == null)
                    {
                        damage = GameMaster.player.GetComponent<PlayerTakeDamage>();
                    }
                    break;
                default:
                    next = KeyCode.F;
                    break;
            }
        }
    }
}
