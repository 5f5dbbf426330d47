/*
 * Keeps the camera at a fixed offset from a pivot point that trails the player, updating once per
 * physics step unless the game is paused. Start reads the player and its movement component from
 * GameMaster, so both must be set before it runs. Each step the player's movement state picks a
 * rule, and the pivot eases 10% toward the player plus a smoothed lead based on the player's
 * velocity. While jumping, the pivot can keep the height it had when standing, so small hops do
 * not move the camera up and down.
 */
using UnityEngine;

public class CameraMovement : Pausable {
	public enum CameraState {FOLLOWING};

	static GameObject player;
	static PlayerMovement movement;
	public Vector3 distance;
	static Vector3 pivot, playerPivot;
	static Vector3 pivotMovementSmooth;
	static bool isPivoted = false;

	public CameraState state;

	void Start () {
		state = CameraState.FOLLOWING;
		player = GameMaster.player;
		movement = GameMaster.playerMovement;
		pivot = player.transform.position;
		gameObject.transform.position = pivot + distance;
	}
	
	void FixedUpdate () {
		if (Pausable.isPaused) {
			return;
		}

		switch (state) {
		case CameraState.FOLLOWING:
			if (movement.state == PlayerMovement.State.STANDING) {
				// The height lock is armed only when the player stands with no wind acting on
				// them.
				isPivoted = movement.windAreaInfluence == Vector3.zero;
				pivotMovementSmooth = Vector3.Lerp(pivotMovementSmooth,movement.velocity * 15f * Time.deltaTime,0.1f);
				pivotMovementSmooth.y = 0f;
				playerPivot = player.transform.position;
				pivot = Vector3.Lerp(pivot,playerPivot + pivotMovementSmooth,0.1f);
			} else if (movement.state == PlayerMovement.State.JUMPING) {
				pivotMovementSmooth = Vector3.Lerp(pivotMovementSmooth,movement.velocity * 15f * Time.deltaTime,0.1f);

				if (isPivoted) {
					// The lock ends once the player rises above the stored height or drops more
					// than 3.5 below it. For example, a stored y of 2 with the player at 5.6 gives
					// -3.6, which ends the lock.
					isPivoted = !(playerPivot.y - player.transform.position.y > 0f || playerPivot.y - player.transform.position.y < -3.5f);
					playerPivot = new Vector3(player.transform.position.x,playerPivot.y,player.transform.position.z);
					pivotMovementSmooth.y = 0f;
				} else {
					playerPivot = new Vector3(player.transform.position.x,player.transform.position.y,player.transform.position.z);
				}

				pivot = Vector3.Lerp(pivot,playerPivot + pivotMovementSmooth,0.1f);
			} else {
				isPivoted = false;
				pivotMovementSmooth = Vector3.Lerp(pivotMovementSmooth,movement.velocity * 10f * Time.deltaTime,0.1f);
				playerPivot = new Vector3(player.transform.position.x,player.transform.position.y,player.transform.position.z);
				pivot = Vector3.Lerp(pivot,playerPivot + pivotMovementSmooth,0.1f);
			}
			break;
		}

		gameObject.transform.position = pivot + distance;
	}
}
