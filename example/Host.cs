using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part, which Unity plays: loads the title, reads input steps (see the README), runs the frames and
/// prints what the screen shows after each step.
/// </summary>
public static class Host
{
    public static void Main()
    {
        Scenes.Register();
        Run(Console.In, Console.Out);
    }

    public static void Run(TextReader input, TextWriter output)
    {
        Engine.output = output;
        Engine.Start("00_TitleScreen");
        string line;
        while (!Engine.quit && (line = input.ReadLine()) != null) Step(line, output);
        if (Engine.quit) output.WriteLine("quit");
    }

    /// <summary> Carries out one step line. </summary>
    public static void Step(string line, TextWriter output)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        output.WriteLine("> " + string.Join(" ", words));
        if (words[0] == "inspect") Inspect(output, Name(words.Skip(1)));
        else if (words[0] == "send")
            foreach (GameObject go in Named(Name(words.Skip(1).Take(1))))
                go.SendMessage(words[2], words.Skip(3).ToArray<object>());
        else Play(output, int.Parse(words[0]), words.Skip(1));
    }

    static string Name(IEnumerable<string> words) { return string.Join(" ", words).Replace('_', ' '); }

    static IEnumerable<GameObject> Named(string name) { return Engine.Objects.Where(o => o.name == name); }

    /// <summary> Holds the named buttons, keys and axes for a number of frames, then prints the screen. </summary>
    static void Play(TextWriter output, int frames, IEnumerable<string> words)
    {
        List<string> held = new List<string>();
        Dictionary<string, float> axes = new Dictionary<string, float>();
        foreach (string word in words)
        {
            string[] pair = word.Split('=');
            if (pair.Length == 1) held.Add(word.Replace('_', ' '));
            else if (pair[0] == "mouse")
            {
                float[] xy = pair[1].Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                Input.mousePosition = new Vector3(xy[0], xy[1], 0);
            }
            else axes[pair[0]] = float.Parse(pair[1], CultureInfo.InvariantCulture);
        }
        for (int i = 0; i < frames && !Engine.quit; i++)
        {
            Input.Hold(held, axes);
            Engine.Frame();
        }
        PrintFrame(output);
    }

    static void PrintFrame(TextWriter output)
    {
        GameObject master = GameObject.FindGameObjectWithTag("GameController");
        output.WriteLine("frame {0}  level {1}  state {2}", Engine.frameCount, Application.loadedLevelName,
            master ? master.GetComponent<GameMaster>().state.ToString() : "-");
        foreach (ScreenEntry e in Engine.screen.Where(e => e.alpha > 0).OrderByDescending(e => e.depth))
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} \"{1}\" {2} alpha {3:0.##}",
                e.isLabel ? "label" : "texture", e.text, e.rect, e.alpha));
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        PlayerMovement movement = player ? player.GetComponent<PlayerMovement>() : null;
        if (movement)
            output.WriteLine("  player {0} {1} facing {2}", player.transform.position, movement.state, movement.facing);
    }

    /// <summary> Prints each object of that name: its position and its scripts' public fields, as the inspector shows them. </summary>
    static void Inspect(TextWriter output, string name)
    {
        foreach (GameObject go in Named(name))
        {
            output.WriteLine("{0}{1} at {2} rotation {3} scale {4}", go.name, go.activeInHierarchy ? "" : " (inactive)",
                go.transform.position, go.transform.rotation.eulerAngles, go.transform.localScale);
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is MonoBehaviour)
                    output.WriteLine("  {0}: {1}", c.GetType().Name, string.Join(" ", c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                        .Where(f => !f.IsDefined(typeof(HideInInspector)) && f.DeclaringType.Assembly != typeof(Behaviour).Assembly && !f.FieldType.IsSubclassOf(typeof(GUIStyle)) && f.FieldType != typeof(GUIStyle))
                        .Select(f => f.Name + "=" + Show(f.GetValue(c)))));
                else if (c is Collider)
                {
                    Collider col = (Collider)c;
                    output.WriteLine("  {0} isTrigger={1} enabled={2} center={3} size={4}", c.GetType().Name, col.isTrigger, col.enabled,
                        col.bounds.center, col.bounds.size);
                }
                else if (!(c is Transform)) output.WriteLine("  " + c);
            }
        }
    }

    static string Show(object value)
    {
        if (value is Material) return value.ToString();
        if (value is UnityEngine.Object) return (UnityEngine.Object)value ? ((UnityEngine.Object)value).name : "None";
        if (value is float) return ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
        if (value is string) return "\"" + value + "\"";
        if (value is IEnumerable) return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Show)) + "]";
        return value == null ? "None" : value.ToString();
    }
}
