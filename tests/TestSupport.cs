using System;
using System.IO;
using CharacterInfectingBehavior;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from empty PlayerPrefs (a file of this process), no scene objects, time 0 and
// the game's statics fresh: a destroyed singleton equals null, the NPC manager is dropped.
public abstract class GameTest
{
    protected GameTest()
    {
        Host.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), $"GameTests{Environment.ProcessId}.json");
        PlayerPrefs.DeleteAll();
        InfectedNpcManager.ClearAll("");
        Host.Reset();
        Screen.width = 1080;
        Screen.height = 1920;
    }

    // A one-scene test: build creates the objects, then the scene loads as the host loads it.
    protected static void Load(Action build, string name = "Test")
    {
        Host.RegisterScene(name, build);
        Host.LoadFirstScene(name);
    }

    // The example's level (player, HUD, managers) without respawners or scene objects.
    protected static GameManager Level()
    {
        var gm = Scenes.Level();
        gm.Respawners = new Respawner[0];
        gm.SceneObjects = new GameObject[0];
        return gm;
    }

    // A new object with T (first) and more components, under parent if given.
    protected static T Make<T>(string name, Transform parent = null, params Type[] more) where T : Component
    {
        var types = new Type[more.Length + 1];
        types[0] = typeof(T);
        more.CopyTo(types, 1);
        var go = new GameObject(name, types);
        go.transform.SetParent(parent);
        return go.GetComponent<T>();
    }

    // A contact as the host delivers it: the message to both objects, each given the other's collider.
    protected static void Contact(Component a, Component b, string message = "OnTriggerEnter2D")
    {
        a.SendMessage(message, b.GetComponent<Collider2D>());
        b.SendMessage(message, a.GetComponent<Collider2D>());
    }
}
