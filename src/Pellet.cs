using UnityEngine;

public class Pellet : MonoBehaviour
{
	public GameObject popReference;

	void Awake()
	{
		// Every pellet that wakes raises the score needed for a full collection, including pellets
		// that wake again.
		GameMaster.scoreTracker.maxScore++;
	}
	
	void OnTriggerEnter(Collider collider)
	{
		// Check if the other is the player.
		if(collider.gameObject == GameMaster.player)
		{
			// Add to the score.
			GameMaster.scoreTracker.score++;
			
			// Heal.
			GameMaster.playerTakeDamage.Heal(0.1f);
			
			// Instantiate the object that will play the sound and destroy it aftwards.
			Instantiate(popReference, transform.position, transform.rotation);
			
			// Remove the game object.
			gameObject.SetActive(false);
		}
	}
}
