using UnityEngine;

/// <summary>
/// Companion that accelerates toward a point two units ahead of the player in the facing direction,
/// with each axis capped at maxSpeed, and coasts to a stop when not following.
/// </summary>
public class CompanionLightbulbBehaviour : MonoBehaviour 
{
	public float speed;
	public float maxSpeed;
	private Vector3 velocity;
	private Vector3 pivot;

	public bool following;

	public static CompanionLightbulbBehaviour activeInstance;
	
	void Awake()
	{
		velocity = Vector3.zero;
		following = false;
	}

	void FixedUpdate() 
	{
		// Follow the player around if true, else slow down to stop and stay still.
		if(following)
		{
			// Get the player position.
			pivot = GameMaster.player.transform.position;

			// Offset based on the player orientation.
			if(GameMaster.playerMovement.facing == PlayerMovement.Facing.LEFT)
			{
				// Facing values other than LEFT or RIGHT give no offset, so the companion then
				// targets the player's own position.
				pivot.x += -2;
			}
			else if(GameMaster.playerMovement.facing == PlayerMovement.Facing.RIGHT)
			{
				pivot.x += 2;
			}

			// Check the x position.
			if(pivot.x > transform.position.x)
			{
				// There is no dead zone, so the companion keeps oscillating slightly around the
				// target instead of settling exactly.
				velocity.x += speed * Time.deltaTime;
				if(velocity.x > maxSpeed)
				{
					velocity.x = maxSpeed;
				}
			}
			else if(pivot.x < transform.position.x)
			{
				velocity.x -= speed * Time.deltaTime;
				if(velocity.x < -maxSpeed)
				{
					velocity.x = -maxSpeed;
				}
			}

			// Check the y position
			if(pivot.y > transform.position.y)
			{
				velocity.y += speed * Time.deltaTime;
				
				if(velocity.y > maxSpeed)
				{
					velocity.y = maxSpeed;
				}
			}
			else if(pivot.y < transform.position.y)
			{
				velocity.y -= speed * Time.deltaTime;
				
				if(velocity.y < -maxSpeed)
				{
					velocity.y = -maxSpeed;
				}
			}
		}
		else
		{
			// Slow down to stop on the x axis.
			if(velocity.x > 0)
			{
				// Mathf.Min stops the braking at exactly zero instead of overshooting into the
				// opposite direction.
				velocity.x -= Mathf.Min(speed * Time.deltaTime, velocity.x);
			}
			else if(velocity.x < 0)
			{
				velocity.x += Mathf.Min(speed * Time.deltaTime, -velocity.x);
			}

			// Slow down to stop on the y axis.
			if(velocity.y > 0)
			{
				velocity.y -= Mathf.Min(speed * Time.deltaTime, velocity.y);
			}
			else if(velocity.y < 0)
			{
				velocity.y += Mathf.Min(speed * Time.deltaTime, -velocity.y);
			}
		}

		// Translate works in local space, so a rotated companion would move along its own axes.
		transform.Translate(velocity * Time.deltaTime);
	}
	
	public void StartFollowing()
	{
		following = true;
		// Only the last companion to start following is tracked; StopFollowing on any instance
		// clears it.
		activeInstance = this;
	}
	
	public void StopFollowing()
	{
		following = false;
		activeInstance = null;
	}

	public static void Restore()
	{
		if(activeInstance != null)
		{
			// Snaps the following companion onto the player while keeping its own depth, e.g.
			// after a respawn.
			activeInstance.transform.position = new Vector3(GameMaster.player.transform.position.x, 
			                                                GameMaster.player.transform.position.y, 
			                                                activeInstance.transform.position.z);
		}
	}
}
