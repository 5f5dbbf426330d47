/*
 * When the player touches this trigger, locks the player's controls, fades to black over two
 * seconds, loads the credits scene, switches GameMaster to CREDITS and fades back in.
 */
using UnityEngine;
using System.Collections;

public class GameComplete : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject == GameMaster.player)
        {
           StartCoroutine(CompleteGame());
        }
    }

    IEnumerator CompleteGame()
    {
        GameMaster.playerMovement.lockControls = true;
        GameMaster.screenFade.FadeOut(2.0f, Color.black);
        yield return new WaitForSeconds(2.0f);
        Application.LoadLevel("00_CreditsScene");
        GameMaster.SetState(GameMaster.GameState.CREDITS);
        GameMaster.screenFade.FadeIn(1.0f, Color.black);
        yield break;
    }
}
