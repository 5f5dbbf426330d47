/*
 * Flips this object away from its initial active state once every linked QuestTrigger is complete.
 * Start applies initialState and adds this object to each trigger's quest list, and each trigger
 * calls OnQuestStatusUpdate when it completes.
 */
using UnityEngine;
using System.Collections;

public class QuestActivated : MonoBehaviour
{
    public bool initialState = false;
    public GameObject[] triggerObjects;
    private QuestTrigger[] triggers;

	void Start ()
    {
		gameObject.SetActive(initialState);

        int i, count = triggerObjects.Length;
        triggers = new QuestTrigger[count];
        
        for(i = 0; i < count; ++i)
        {
            triggers[i] = triggerObjects[i].GetComponent<QuestTrigger>();

            if (triggers[i].quests == null)
                triggers[i].quests = new System.Collections.ArrayList();
            
            triggers[i].quests.Add(this);
        }
	}

    public void OnQuestStatusUpdate()
    {
        int i, count = triggers.Length;
        
        for (i = 0; i < count; ++i)
        {
            if (triggers[i].complete == false)
                break;
        }

        // i equals count only if the loop ran through without breaking, which means every trigger
        // is complete; with an empty list this holds at once.
        if(i == count)
        {
            gameObject.SetActive(!initialState);
        }
    }
}
