/*
 * Draws the HUD background texture whenever the shared draw flag, set by GameMaster.SetState, is
 * on.
 */
using UnityEngine;

public class DrawHudShadow : MonoBehaviour
{
    public static bool draw = false;
    public Texture2D hudBackground;
    public Rect hudBackgroundRectangle;
    
    void OnGUI()
    {
        if (draw)
        {
            GUI.depth = 10;
            GUI.DrawTexture(hudBackgroundRectangle, hudBackground);
        }
    }
}
