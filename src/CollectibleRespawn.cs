/*
 * Keeps one static list of collectible objects that every instance shares, filled as each instance
 * wakes or sees a level load. Respawn reactivates each listed object and zeroes the score, and
 * ClearList empties the list.
 */
using UnityEngine;
using System.Collections;

public class CollectibleRespawn : MonoBehaviour 
{
	static ArrayList collectibles;

	void Awake()
	{
		// Initialize list.
		if(collectibles == null)
		{
			collectibles = new ArrayList();
		}
		collectibles.Add(this.gameObject);
	}

	void OnLevelWasLoaded()
	{
		// Initialize list.
		if(collectibles == null)
		{
			collectibles = new ArrayList();
		}
		collectibles.Add(this.gameObject);
	}

	public static void ClearList()
	{
		if(collectibles == null)
		{
			collectibles = new ArrayList();
		}
		else
		{
			collectibles.Clear();
		}
	}

	public static void Respawn()
	{
		// Respawn each collectible.
		foreach(GameObject collectible in collectibles)
		{
			collectible.SetActive(true);
		}

		// Reset the score.
		GameMaster.scoreTracker.score = 0;
	}
}
