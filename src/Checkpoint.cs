/*
 * Stores this trigger's position as the player's respawn checkpoint when the player's collider
 * enters it.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        if (collider == GameMaster.player.collider)
        {
            GameMaster.playerTakeDamage.checkpoint = transform.position;
        }
    }
}
