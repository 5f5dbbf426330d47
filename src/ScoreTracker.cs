/*
 * Draws the score as "score/maxScore" in a GUI label sized to its style's background texture, but
 * only when draw is set.
 */
using UnityEngine;

public class ScoreTracker : MonoBehaviour {
	public int score, maxScore;
	public bool draw;
	public Rect position;
	public GUIStyle scoreStyle;

	void Awake () {
		position.width = scoreStyle.normal.background.width;
		position.height = scoreStyle.normal.background.height;
	}

	void OnGUI () {
		if (draw) {
			GUI.depth = 3;
			GUI.Label(position,score + "/" + maxScore,scoreStyle);
		}
	}
}
