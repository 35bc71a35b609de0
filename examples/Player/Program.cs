using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the engine's part and no more: sets the package and data folders, makes the scene's
/// objects, runs frames until the launch has ended (or a frame count) and exits.
/// Usage: Player [packageFolder] [dataFolder] [maxFrames]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string baseDir = AppContext.BaseDirectory;
        string package = args.Length > 0 && args[0] != "" ? args[0] : Path.Combine(baseDir, "StreamingAssets");
        string data = args.Length > 1 && args[1] != "" ? args[1] : Path.Combine(baseDir, "PersistentData");
        int maxFrames = args.Length > 2 ? int.Parse(args[2]) : 3000;

        Directory.CreateDirectory(data);
        Application.streamingAssetsPath = Path.GetFullPath(package);
        Application.persistentDataPath = Path.GetFullPath(data);
        Resources.RootFolder = Path.Combine(baseDir, "Resources");

        GameMain main = MakeScene();

        // A few frames more after the launch, so that what it started can finish its first steps.
        int tail = 30;
        for (int frame = 0; frame < maxFrames && tail > 0; frame++)
        {
            Engine.Frame(1f / 30f);
            if (main == null || main.IsLaunchEnded)
                tail--;
            System.Threading.Thread.Sleep(1);
        }
        Debug.Log("[Player] exit after " + Time.frameCount + " frames");
        return 0;
    }

    /// <summary>
    /// The scene's objects: the main object with the start component, and `AR` with an inactive
    /// `ARCamera` holding `Camera` tagged MainCamera.
    /// </summary>
    public static GameMain MakeScene()
    {
        GameMain main = new GameObject("Main").AddComponent<GameMain>();
        GameObject ar = new GameObject("AR");
        GameObject arCamera = new GameObject("ARCamera");
        arCamera.transform.SetParent(ar.transform);
        arCamera.SetActive(false);
        GameObject camera = new GameObject("Camera");
        camera.transform.SetParent(arCamera.transform);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return main;
    }
}
