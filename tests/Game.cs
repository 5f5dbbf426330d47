using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary> Plays the example's scenes with input steps, as a player would, and reads what they show. </summary>
static class Game
{
    static StringWriter output;

    static Game()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "platformer-test-prefs.txt"));
        Scenes.Register();
    }

    /// <summary> A new start of the example at the title, with the given saved keys ("LastLevel=2"). </summary>
    public static void Title(params string[] saved)
    {
        PlayerPrefs.DeleteAll();
        foreach (string[] kv in saved.Select(s => s.Split('='))) PlayerPrefs.SetInt(kv[0], int.Parse(kv[1]));
        Restart();
    }

    /// <summary> A new start of the example that keeps what is saved. </summary>
    public static void Restart()
    {
        Engine.Reset();
        Pausable.isPaused = false;
        DrawHudShadow.draw = false;
        PlayerMovement.draw = PlayerTakeDamage.draw = true;
        output = new StringWriter();
        Engine.output = output;
        Engine.Start("00_TitleScreen");
    }

    /// <summary> From the title to level 1, RUNNING, through the splash and START. </summary>
    public static void Level(params string[] saved)
    {
        Title(saved);
        Do("130", "1 Return", "1", "1 Return", "260");
    }

    /// <summary> Carries out the steps and returns what they printed. </summary>
    public static string Do(params string[] steps)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string step in steps) Host.Step(step, output);
        return output.ToString().Substring(from);
    }

    /// <summary> From x = 24: a jump that lands on the Spikes at x = 26, then a second. </summary>
    public static readonly string[] JumpOnSpikesFrom24 = { "14 Horizontal=1 Jump", "16 Jump", "60" };

    public static GameObject Find(string name) { return Engine.Objects.First(o => o.name == name); }
    public static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

    public static PlayerMovement Player { get { return Get<PlayerMovement>("Player"); } }
    public static PlayerTakeDamage Health { get { return Get<PlayerTakeDamage>("Player"); } }
    public static Vector3 At { get { return Find("Player").transform.position; } }
    public static GameMaster Master { get { return Get<GameMaster>("GameMaster"); } }

    /// <summary> Runs towards x and lets friction stop the player there. </summary>
    public static void WalkTo(float x)
    {
        for (int i = 0; i < 3000; i++)
        {
            float dx = x - At.x, v = Player.velocity.x;
            if (Math.Abs(dx) < 0.3f && Math.Abs(v) < 0.01f && Player.state == PlayerMovement.State.STANDING) return;
            bool coast = Math.Abs(dx) <= v * v / 20 + 0.1f && Math.Sign(v) == Math.Sign(dx);
            Do(coast || Math.Abs(dx) < 0.3f ? "1" : dx > 0 ? "1 Horizontal=1" : "1 Horizontal=-1");
        }
        throw new Exception("did not reach x " + x + ": " + At + " " + Player.state + " " + Player.velocity);
    }

    /// <summary> The screen list's entries of that text or texture name. </summary>
    public static ScreenEntry[] Shown(string text) { return Engine.screen.Where(e => e.text == text && e.alpha > 0).ToArray(); }
}
