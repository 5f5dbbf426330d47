/*
 * Loads saved progress and volume settings from PlayerPrefs at startup. lastLevel defaults to 0,
 * and each volume is applied through GameMaster.gameVolume only when its key exists, so
 * GameMaster's Awake must have run first.
 */
using UnityEngine;

public class GameSave : MonoBehaviour
{
    public static int lastLevel;
    public static int volumeMaster;
    public static int volumeSFX;
    public static int volumeMusic;

    void Awake()
    {
        if(PlayerPrefs.HasKey("LastLevel"))
        {
            lastLevel = PlayerPrefs.GetInt ("LastLevel");
        }
        else
        {
            lastLevel = 0;
        }

        if(PlayerPrefs.HasKey ("VolumeMaster"))
        {
            GameMaster.gameVolume.SetMasterVolume(PlayerPrefs.GetInt("VolumeMaster"));
        }
        
        if(PlayerPrefs.HasKey ("VolumeSFX"))
        {
            GameMaster.gameVolume.SetSFXVolume(PlayerPrefs.GetInt("VolumeSFX"));
        }

        if(PlayerPrefs.HasKey("VolumeMusic"))
        {
            GameMaster.gameVolume.SetMusicVolume(PlayerPrefs.GetInt("VolumeMusic"));
        }
    }
}
