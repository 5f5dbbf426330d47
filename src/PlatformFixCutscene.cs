/*
 * Plays a short scripted repair. When the player enters, it calls ForceInput with zero values,
 * fades to white and swaps the broken platform and its two pieces for the working platform. It
 * then fades back, sets lockControls to false and deactivates itself so it cannot run again. Awake
 * hides the working platform until the swap.
 */
using UnityEngine;
using System.Collections;

public class PlatformFixCutscene : MonoBehaviour
{
    public GameObject platform;
    public GameObject brokenPlatform;
    public GameObject piece1;
    public GameObject piece2;
    
	void Awake ()
    {
        platform.SetActive(false);
	}
    
    void OnTriggerEnter(Collider collider)
    {
        if(collider == GameMaster.player.collider)
        {
            StartCoroutine(CutsceneCoroutine());
        }
    }

    IEnumerator CutsceneCoroutine()
    {
        GameMaster.playerMovement.ForceInput(0.0f, 0.0f, false, false);
        yield return new WaitForSeconds(1.0f);
        GameMaster.screenFade.FadeOut(1.0f, Color.white);
        yield return new WaitForSeconds(3.0f);
        platform.SetActive(true);
        brokenPlatform.SetActive(false);
        piece1.SetActive(false);
        piece2.SetActive(false);
        GameMaster.screenFade.FadeIn(1.0f, Color.white);
        yield return new WaitForSeconds(2.0f);
        GameMaster.playerMovement.lockControls = false;
        gameObject.SetActive(false);
    }
}
