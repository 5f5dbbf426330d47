/*
 * Adds windForce to the player's wind influence and to the bandanna's external acceleration on
 * entry, and subtracts it on exit. Overlapping areas therefore add up, and each exit removes only
 * its own share.
 */
using UnityEngine;

public class WindArea : MonoBehaviour
{
    private PlayerMovement movement;
    public Vector3 windForce = Vector3.zero;

    void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject == GameMaster.player)
        {
            if (movement == null)
            {
                movement = GameMaster.playerMovement;
            }

            movement.windAreaInfluence += windForce;
            movement.bandanna.externalAcceleration += windForce;
        }
    }

    void OnTriggerExit(Collider collider)
    {
        // Exit relies on the movement reference cached during entry.
        if (collider.gameObject == GameMaster.player)
        {
            movement.windAreaInfluence -= windForce;
            movement.bandanna.externalAcceleration -= windForce;
        }
    }
}
