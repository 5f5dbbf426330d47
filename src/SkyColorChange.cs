/*
 * Blends the main camera's background colour to newColor when the player enters this trigger.
 */
using UnityEngine;
using System.Collections;

public class SkyColorChange : MonoBehaviour
{
    public Color newColor;

    void OnTriggerEnter(Collider collider)
    {
        if (collider == GameMaster.player.collider)
        {

            StartCoroutine(ChangeColor());
        }
    }

    /// <summary>
    /// Each entry starts a new half-second blend that begins from whatever background colour is
    /// showing at that moment.
    /// </summary>
    IEnumerator ChangeColor()
    {
        Color oldColor = GameMaster.mainCamera.camera.backgroundColor;

        float progress = 0.0f;

        while (progress < 1.0f)
        {
            progress += Mathf.Min(Time.deltaTime * 2.0f, 1.0f - progress);
            GameMaster.mainCamera.camera.backgroundColor = Color.Lerp(oldColor, newColor, progress);
            yield return null;
        }
    }
}
