using UnityEngine;

/// <summary>
/// Grants one extra life on touch and deactivates itself, so it can be reactivated later rather
/// than destroyed.
/// </summary>
public class PowerupLife : MonoBehaviour 
{
	public AudioClip sound;
	
	void OnTriggerEnter(Collider collider)
	{
		// Check if the other is the player.
		if(collider.gameObject == GameMaster.player)
		{
			// Add a life.
			GameMaster.playerLives.lives++;
			
			// Play the life powerup "get" sound clip.
			AudioSource.PlayClipAtPoint(sound, transform.position);
			
			// Deactivate this object.
			gameObject.SetActive(false);
		}
	}
}
