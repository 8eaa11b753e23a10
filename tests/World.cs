using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The stand-in is global: each test starts from an empty world and empty PlayerPrefs.</summary>
public abstract class World
{
    /// <summary>What Debug.Log and the ads stand-in print during the test.</summary>
    protected readonly StringWriter log = new StringWriter();

    protected World()
    {
        Engine.Reset();
        System.Console.SetOut(log);
    }

    protected static T Make<T>(string name = "object", Transform parent = null, bool active = true) where T : Component =>
        DuelScene.Add<T>(name, parent, active);

    /// <summary>Frames of 0.02 s, as the example runs them.</summary>
    protected static void Run(float seconds)
    {
        for (int i = 0; i < System.Math.Round(seconds / 0.02f); i++)
        {
            Engine.Frame(0.02f);
        }
    }

    /// <summary>A fighter of the example's prefab on a stretch of ground, AI off, with its own container.</summary>
    protected static HeroControl Hero(float x, bool faceRight = true, string name = "Hero")
    {
        BoxCollider2D ground = Make<BoxCollider2D>("Ground");
        ground.size = new Vector2(100, 1);
        ground.transform.position = new Vector3(0, -0.5f);
        GameObject prefab = DuelScene.FighterPrefab(name, Color.white, DuelScene.ShockWavePrefab());
        prefab.transform.localScale = new Vector3(faceRight ? -1 : 1, 1, 1);
        var hero = Object.Instantiate(prefab, new Vector3(x, 1), Quaternion.identity).GetComponent<HeroControl>();
        hero.GetComponent<HeroAI>().enabled = false;
        hero.SetContainers(new GameObject("Container").transform);
        return hero;
    }
}
