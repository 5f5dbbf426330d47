/*
 * When any collider enters, plays its sound, marks itself complete, notifies every registered
 * QuestActivated and then deactivates, so it fires once.
 */
using UnityEngine;
using System.Collections;

public class QuestTrigger : MonoBehaviour
{
    public AudioClip sound;
    public bool complete = false;
    public System.Collections.ArrayList quests;

    void OnTriggerEnter()
    {
        AudioSource.PlayClipAtPoint(sound, transform.position);
        complete = true;

        foreach(QuestActivated quest in quests)
        {
            quest.OnQuestStatusUpdate();
        }
        
        gameObject.SetActive(false);
    }
}
