/*
 * Shows this trigger's text through GameMaster.displayText while the player is inside, and stops
 * drawing it when the player leaves.
 */
using UnityEngine;

public class TextDisplayTrigger : MonoBehaviour
{
    public string text;

    void OnTriggerEnter(Collider collider)
    {
        if (collider == GameMaster.player.collider)
        {
            GameMaster.displayText.Draw(text);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider == GameMaster.player.collider)
        {
            GameMaster.displayText.StopDrawing();
        }
    }
}
