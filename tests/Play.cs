// Builds the level as example/ builds it and runs its frames. The stand-in keeps engine state in
// statics, so tests do not run in parallel.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static GameControl Load(params (string key, int value)[] prefs)
    {
        Engine.Reset();
        Engine.build = Level.Build;
        foreach (var p in prefs)
            PlayerPrefs.SetInt(p.key, p.value);
        Engine.Load(Level.Name);
        Frames(1);
        return Control;
    }

    public static GameControl Control => GameObject.Find("GameController").GetComponent<GameControl>();
    public static Opponent_AI Car => GameObject.Find("opponent").GetComponent<Opponent_AI>();

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Engine.Frame();
    }

    public static void Click(float x, float y)
    {
        Engine.click = new Vector2(x, y);
        Frames(1);
    }

    public static bool Drawn(string text) => Engine.drawn.Any(d => d.Contains(text));
}
