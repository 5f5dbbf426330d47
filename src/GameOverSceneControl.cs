/*
 * Plays the game-over animation and, after AudioDelay seconds, its sound at the music volume. The
 * first Escape, Jump or Return press restarts the game, and the escaping flag stops GameRestart
 * from running twice.
 */
using UnityEngine;

public class GameOverSceneControl : MonoBehaviour {
	private bool escaping;
	Animator animator;
	
	
	public AudioClip GameOverAudio;
	public float AudioDelay;

	void Start () {
		escaping = false;
		GameMaster.SetState(GameMaster.GameState.CREDITS);
		
		animator = gameObject.GetComponentInChildren<Animator>();
		animator.Play("GameOver");
		Invoke("PlayGameOverAudio",AudioDelay);
	}

	void Update () {
		if ((Input.GetKeyDown(KeyCode.Escape) || Input.GetButton("Jump") || Input.GetButton("Return")) && escaping == false) {
			escaping = true;
            GameMaster.GameRestart();
		}
	}

	void PlayGameOverAudio () {
		AudioSource.PlayClipAtPoint(GameOverAudio,Vector3.zero,GameMaster.gameVolume.gameMusicVolume / 10f);
	}
}
