using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The stand-in is global: each test starts from an empty world and empty PlayerPrefs.</summary>
public abstract class World
{
    protected World()
    {
        Engine.Reset();
    }

    protected static T Make<T>(string name = "object", Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    /// <summary>Frames of 0.02 s, as the example runs them.</summary>
    protected static void Run(float seconds)
    {
        for (int i = 0; i < System.Math.Round(seconds / 0.02f); i++)
        {
            Engine.Frame(0.02f);
        }
    }
}
