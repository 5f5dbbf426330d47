// Stand-in for the Fluvio water plug-in: it stands in for a renderer, so each receiver only keeps the water
// tile and the camera it was last handed, which the example's inspector shows.
using UnityEngine;

public class FluvioWaterBase : MonoBehaviour
{
    public Material sharedMaterial;
    public Transform lastTile;
    public Camera lastCamera;

    public void WaterTileBeingRendered(Transform tr, Camera currentCam)
    {
        lastTile = tr;
        lastCamera = currentCam;
    }
}

public class FluvioPlanarReflection : MonoBehaviour
{
    public Transform lastTile;
    public Camera lastCamera;

    public void WaterTileBeingRendered(Transform tr, Camera currentCam)
    {
        lastTile = tr;
        lastCamera = currentCam;
    }
}
