/*
 * Counts lives and draws the count as a GUI label sized to its style's background texture. Losing
 * a life fades the screen to black, resets collectibles, the player and the companion, then fades
 * back in.
 */
using UnityEngine;
using System.Collections;

public class PlayerLives : MonoBehaviour {
	public bool draw;
	public Rect position;
	public GUIStyle livesStyle;

	public int lives = 3;

	void Awake () {
		position.width = livesStyle.normal.background.width;
		position.height = livesStyle.normal.background.height;
	}

	public void LoseLife () {
		// A loss at zero lives loads the game-over scene, so with 3 lives the fourth loss ends the
		// game.
		if (lives == 0) {
			GameMaster.LoadLevel("00_GameOver");
		} else {
			lives--;
			StartCoroutine(LoseAndReload());
		}
	}

	IEnumerator LoseAndReload () {
		GameMaster.screenFade.FadeOut(1,Color.black);
		yield return new WaitForSeconds(1);
		// These resets run one second into the fade, while the screen is fully black.
		CollectibleRespawn.Respawn();
		GameMaster.playerAnimation.Animate("Jump Middle");
		GameMaster.playerMovement.Restore();
		GameMaster.playerTakeDamage.Recover();
		CompanionLightbulbBehaviour.Restore();
		yield return new WaitForSeconds(1);
		GameMaster.screenFade.FadeIn(1,Color.black);
	}

	void OnGUI () {
		if (draw) {
			GUI.depth = 3;
			GUI.Label(position,lives.ToString(),livesStyle);
		}
	}
}
