/*
 * Refills the player's float time while the player stays in this trigger, at rechargeRate per
 * second and capped at maxFloatTime. The movement reference is cached in a static field shared by
 * all instances.
 */
using UnityEngine;

public class RechargeFloat : Pausable
{
    private static PlayerMovement movementReference;
    public float rechargeRate;

	void Start ()
    {
	    if(movementReference == null)
        {
            movementReference = GameMaster.playerMovement;
        }
	}

    void OnTriggerStay(Collider collider)
    {
        if(isPaused)
            return;

        if(collider.gameObject == GameMaster.player)
        {
            movementReference.floatTime += Mathf.Min(Time.deltaTime * rechargeRate, 
                movementReference.maxFloatTime - movementReference.floatTime);
        }
    }
}
