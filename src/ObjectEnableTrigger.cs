/*
 * Activates each listed GameObject whenever the player's collider enters this trigger.
 */
using UnityEngine;

public class ObjectEnableTrigger : MonoBehaviour
{
    public GameObject[] objects;

    void OnTriggerEnter(Collider collider)
    {
        if (collider == GameMaster.player.collider)
        {
            foreach(GameObject obj in objects)
            {
                obj.SetActive(true);
            }
        }
    }
}
