/*
 * Spins the object each frame by rotation, read as degrees per second around each axis.
 */
using UnityEngine;

public class MC_AutoRotate : MonoBehaviour {

	public Vector3 rotation;

	void Update(){
		transform.Rotate(rotation * Time.deltaTime);
	}

}
