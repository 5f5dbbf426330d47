/*
 * Copies PlayerMovement's state into Animator parameters every frame and freezes the animation
 * while the game is paused. Start registers this instance with GameMaster and gets the movement
 * component from it, so GameMaster.playerMovement must already be set. The footstep methods pick a
 * random clip and play it at the player's position at the SFX volume.
 */
using UnityEngine;

public class PlayerAnimation : Pausable {
	Animator animator;
	PlayerMovement movement;
	public AudioClip[] footsteps;

	private float jumpLimit;

	void Start () {
		GameMaster.playerAnimation = this;
		animator = GetComponent<Animator>();
		movement = GameMaster.playerMovement;
		jumpLimit = 0f;
	}

	void Update () {
		if (Pausable.isPaused) {
			animator.speed = 0f;
		} else {
			animator.speed = 1f;
		}

		animator.SetFloat("XSpeed",Mathf.Abs(movement.velocity.x));

		if	(movement.state == PlayerMovement.State.CLIMBING_VERTICAL) {
			animator.SetFloat("YSpeed",Mathf.Abs(movement.velocity.y));
		} else {
			animator.SetFloat("YSpeed",3);
		}

		// Jumping is reported only after the jump state has lasted over 0.1 s, so short airborne
		// moments do not start the jump animation. Any other state resets the timer to zero.
		if (movement.state == PlayerMovement.State.JUMPING) {
			jumpLimit += Time.deltaTime;

			if (jumpLimit > 0.1f) {
				animator.SetBool("Jumping",true);
			}
		} else {
			jumpLimit = 0f;
		}

		animator.SetBool("Jumping",(movement.state == PlayerMovement.State.JUMPING) && jumpLimit > 0.1f);
		animator.SetBool("ClimbingVertical",movement.state == PlayerMovement.State.CLIMBING_VERTICAL);
		animator.SetBool("ClimbingHorizontal",movement.state == PlayerMovement.State.CLIMBING_HORIZONTAL);

		// Floating reads the Float button directly and also needs floatTime left on the movement
		// component.
		animator.SetBool("Floating",Input.GetButton("Float") && movement.floatTime > 0);

		animator.SetBool("Bouncing",movement.state == PlayerMovement.State.MOVEMENT_OVERRIDEN);
	}

	public void Animate (string animation) {
		animator.Play(animation);
	}

	void PlayFootstep () {
		// The integer Random.Range excludes its upper bound, so the index is always within
		// footsteps; the array must not be empty.
		AudioSource.PlayClipAtPoint(footsteps[Random.Range(0,footsteps.Length)],transform.position,GameMaster.gameVolume.gameSFXVolume / 10f);
	}

	void PlayFootstepLoud () {
		// The two clips are chosen separately, so this may layer two different steps or the same
		// one twice.
		AudioSource.PlayClipAtPoint(footsteps[Random.Range(0,footsteps.Length)],transform.position,GameMaster.gameVolume.gameSFXVolume / 10f);
		AudioSource.PlayClipAtPoint(footsteps[Random.Range(0,footsteps.Length)],transform.position,GameMaster.gameVolume.gameSFXVolume / 10f);
	}
}
