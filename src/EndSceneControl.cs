/*
 * Runs the player automatically across the end scene, then restarts the game when the run ends or
 * a key is pressed. Trigger volumes named Ender, Jumper, Stopper and Inverter steer the run. Each
 * one sends forced input to PlayerMovement and then schedules Run to resume walking in the current
 * direction. The escaping flag lets GameRestart be called only once.
 */
using UnityEngine;

public class EndSceneControl : MonoBehaviour {
	enum Direction {Right, Left};
	PlayerMovement movement;
	bool escaping;
	Direction direction;

	void Start () {
		GameMaster.SetState(GameMaster.GameState.CREDITS);
		
		movement = GetComponent<PlayerMovement>();
		direction = Direction.Right;
		Run();
		escaping = false;
	}

	void Update () {
		if ((Input.GetKeyDown(KeyCode.Escape) || Input.GetButton("Jump") || Input.GetButton("Return")) && escaping == false) {
			escaping = true;
			GameMaster.GameRestart();
		}
	}

	void OnTriggerEnter (Collider collider) {
		if (collider.gameObject.name.Equals("Ender")) {
			End();
		} else if (collider.gameObject.name.Equals("Jumper")) {
			Jump(1f);
		} else if (collider.gameObject.name.Equals("Stopper")) {
			Stop(3f);
		} else if (collider.gameObject.name.Equals("Inverter")) {
			InvertDirection(0f);
		}
	}

	void End () {
		if (escaping == false) {
			escaping = true;
			GameMaster.GameRestart();
		}
	}

	void Jump (float time) {
		float inputH = (direction == Direction.Right ? 1f : -1f);

		// The jump input is held for the given time, after which Run replaces it with plain
		// walking.
		movement.ForceInput(inputH,0f,true,false);
		Invoke("Run",time);
	}

	void Run () {
		float inputH = (direction == Direction.Right ? 1f : -1f);
		
		movement.ForceInput(inputH,0f,false,false);
	}

	void Stop (float timer) {
		movement.ForceInput(0,0,false,false);
		Invoke("Run",timer);
	}

	void InvertDirection (float timer) {
		direction = (direction == Direction.Right ? Direction.Left : Direction.Right);
		Invoke("Run",timer);
	}
}
