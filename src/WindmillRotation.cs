/*
 * Spins the object about its local x axis at speed degrees per second.
 */
using UnityEngine;

public class WindmillRotation : MonoBehaviour
{
	public float speed;

	void Update ()
    {
        transform.Rotate(speed * Time.deltaTime, 0.0f, 0.0f);
	}
}
