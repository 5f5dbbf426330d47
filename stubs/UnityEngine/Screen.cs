// Stand-in for the Unity engine: Screen, GUI, GUIStyle, ScaleMode and Texture2D. Nothing is rendered: each
// GUI call adds an entry to the frame's screen list (Engine.screen), which the host prints.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    /// <summary> A blank placeholder: it keeps its size and name only. </summary>
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static int depth;
        public static Color color = Color.white;

        public static void Label(Rect position, string text, GUIStyle style) { Add(true, text, position); }

        public static void DrawTexture(Rect position, Texture2D image) { Add(false, image ? image.name : "", position); }

        public static void DrawTexture(Rect position, Texture2D image, ScaleMode scaleMode) { DrawTexture(position, image); }

        static void Add(bool isLabel, string text, Rect position)
        {
            Engine.screen.Add(new ScreenEntry { isLabel = isLabel, text = text, rect = position, alpha = color.a, depth = depth });
        }
    }
}
