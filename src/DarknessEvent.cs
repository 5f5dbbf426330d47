/*
 * Fades the directional light and the ambient light to black when the player enters an ENTRANCE
 * trigger, and fades them back at an EXIT trigger. On entry it also tells an optional companion
 * light bulb to start following, and on exit to stop. Awake saves the starting colours in static
 * fields, so every instance shares them and each Awake overwrites them with the scene's current
 * values. Each fade is a coroutine that lasts about one second of game time.
 */
using UnityEngine;
using System.Collections;

public class DarknessEvent : MonoBehaviour
{
    public enum DarknessEventAction { ENTRANCE, EXIT };

    public GameObject directionalLight;
    public CompanionLightbulbBehaviour companionLightBulb;
    private Light directionalLightComponent;
    public DarknessEventAction action;

    private static Color originalDirectionalLight;
    private static Color originalAmbientLight;

    void Awake()
    {
        directionalLightComponent = directionalLight.GetComponent<Light>();
        originalDirectionalLight = directionalLightComponent.color;
        originalAmbientLight = RenderSettings.ambientLight;
    }

    void OnTriggerEnter(Collider collider)
    {
        if(collider == GameMaster.player.collider)
        {
            if(action == DarknessEventAction.ENTRANCE)
            {                
                StartCoroutine(StartDarkness());
            }
            else
            {
                StartCoroutine(EndDarkness());
            }
        }
    }

    IEnumerator StartDarkness()
    {
        if(companionLightBulb != null)
        {
            companionLightBulb.StartFollowing();
        }
        float progress = 0.0f;

        while(progress < 1.0f)
        {
            // Clamping the step makes progress land exactly on 1.0, so the last frame is pure
            // black.
            progress += Mathf.Min(Time.deltaTime, 1.0f - progress);
            directionalLightComponent.color = Color.Lerp(originalDirectionalLight, Color.black, progress);
            RenderSettings.ambientLight = Color.Lerp(originalAmbientLight, Color.black, progress);
            yield return null;
        }
    }

    
    IEnumerator EndDarkness()
    {
        if(companionLightBulb != null)
        {
            companionLightBulb.StopFollowing();
        }
        float progress = 1.0f;

        while (progress > 0.0f)
        {
            // Mirrors the entrance fade. Clamping to progress stops at exactly 0, which restores
            // the saved colours.
            progress -= Mathf.Min(Time.deltaTime, progress);
            directionalLightComponent.color = Color.Lerp(originalDirectionalLight, Color.black, progress);
            RenderSettings.ambientLight = Color.Lerp(originalAmbientLight, Color.black, progress);
            yield return null;
        }
    }
}
