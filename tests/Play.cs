using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in keeps one state for the process, as the engine does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes, as the start does.
/// </summary>
static class Play
{
    /// <summary>
    /// Loads a scene of the example's build settings and runs frames; 100 get past a level's camera intro.
    /// </summary>
    public static void Load(int scene, int frames = 100)
    {
        Host.Register();
        SceneManager.LoadScene(scene);
        Host.Run(frames);
    }

    public static int SceneIndex => SceneManager.GetActiveScene().buildIndex;
    public static T Find<T>() where T : Object => Object.FindFirstObjectByType<T>();
    public static GameObject Player => GameObject.Find("Player");

    public static void Put(string name, float x, float z) => GameObject.Find(name).transform.position = new Vector3(x, 0, z);

    public static void Wear(string groundMask) =>
        Player.GetComponent<PlayerAppearanceScript>().currentMaskInfo = GameObject.Find(groundMask).GetComponent<GroundMaskScript>().maskInfo;

    /// <summary>
    /// Sets the chaser, the spotlight and the detector aside, for tests of something else.
    /// </summary>
    public static void Calm()
    {
        foreach (string hunter in new[] { "Chaser", "Spotlight", "Detector" }) GameObject.Find(hunter).SetActive(false);
    }

    public static bool Lost => GameManager.instance.Panel_Lose.activeSelf;
    public static AudioClip Stinger => Find<AudioLayerFader>().oneShotLayer.clip;

    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }
}
