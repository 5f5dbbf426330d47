using UnityEngine;
using System.Collections;

/// <summary>
/// Pop sound whose pitch rises by 0.25 for each pop still playing, then falls back as each one is
/// removed three seconds later.
/// </summary>
public class PelletParticle : MonoBehaviour 
{
	static float pitch;
	
	void Awake()
	{
		// Zero marks the shared pitch as unset, so the first pop starts at 0.5 and plays at 0.75.
		if(pitch == 0)
		{
			pitch = 0.5f;
		}

		pitch += 0.25f;
		GetComponent<AudioSource>().pitch = pitch;
		StartCoroutine(CleanUp());
	}
	
	IEnumerator CleanUp()
	{
		yield return new WaitForSeconds(3);
		Destroy(gameObject);
	}
	
	void OnDestroy()
	{
		// Every pop that goes lowers the pitch, also one destroyed by a scene load.
		pitch -= 0.25f;
	}
	
	void OnLevelWasLoaded()
	{
		// A scene load resets the base pitch.
		pitch = 0.5f;
	}
}
