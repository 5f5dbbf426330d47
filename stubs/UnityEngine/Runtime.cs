// Stand-in for the Unity engine: Time, Input, KeyCode, Application, Debug and the attributes src/ uses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode { None, A, F, H, L, O, Q, Alpha0, Alpha7, Alpha8, Alpha9, Equals, Minus, Escape }

    /// <summary> The host holds buttons and keys (one set of names) and axes; the Down forms hold only in a press's first frame. </summary>
    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition;

        /// <summary> For the host: what is held in the next frame. </summary>
        public static void Hold(IEnumerable<string> names, Dictionary<string, float> axisValues)
        {
            heldBefore = held;
            held = new HashSet<string>(names);
            axes = new Dictionary<string, float>(axisValues);
        }

        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return held.Contains(buttonName) && !heldBefore.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return GetButtonDown(key.ToString()); }
    }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static int targetFrameRate;

        public static void LoadLevel(string name) { Engine.RequestLoad(name, null); }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.RequestLoad(levelName, operation);
            return operation;
        }

        /// <summary> Ends the host's run. </summary>
        public static void Quit() { Engine.quit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print(message.ToString()); }
    }

    public class ExecuteInEditMode : Attribute { }
    public class HideInInspector : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}
