/*
 * A trigger that loads the named scene when the player enters it, or restarts the game instead
 * when the target is the title screen.
 */
using UnityEngine;

public class SceneTransition : MonoBehaviour {
	public string sceneName;

	void OnTriggerEnter (Collider collider) {
		if (collider.gameObject == GameMaster.player) {
			if (sceneName != "00_TitleScreen")
			{
				GameMaster.LoadLevel(sceneName);
			}
			else
			{
				GameMaster.GameRestart();
			}
		}
	}
}
