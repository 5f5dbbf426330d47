/*
 * When the scene loads, raises the saved LastLevel to this level's number, never lowering it, then
 * removes this component.
 */
using UnityEngine;

public class GameSavepoint : MonoBehaviour
{
    public int levelNumber;

    void Awake()
    {
        if (PlayerPrefs.HasKey("LastLevel"))
        {
            if (PlayerPrefs.GetInt("LastLevel") < levelNumber)
            {
                PlayerPrefs.SetInt("LastLevel", levelNumber);
            }
        }
        else
        {
            PlayerPrefs.SetInt("LastLevel", levelNumber);
        }

        Destroy(this);
    }
}
