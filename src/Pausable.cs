/*
 * Gives every instance one shared pause flag; CameraMovement and PlayerAnimation check it each
 * frame.
 */
using UnityEngine;

public class Pausable : MonoBehaviour {
	public static bool isPaused;
}
