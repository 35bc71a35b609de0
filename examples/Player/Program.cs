using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part and no more: sets the package and data folders, makes the scene's
/// objects, runs frames until the launch has ended (or a frame count) and exits.
/// Usage: Player [packageFolder] [dataFolder] [maxFrames] [sceneFolder] [eventsFile]
/// The scene folder's plain-text prefabs are the scene's further objects, made at start under their
/// names. The events file is what the phone, the camera and the user do: one line each, in frame
/// order, counted from the launch's end: "frame status object STATUS" (a Vuforia target's status),
/// "frame message object method [argument]" (a message from the phone), "frame click object" (a
/// button pressed).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string baseDir = AppContext.BaseDirectory;
        string package = args.Length > 0 && args[0] != "" ? args[0] : Path.Combine(baseDir, "StreamingAssets");
        string data = args.Length > 1 && args[1] != "" ? args[1] : Path.Combine(baseDir, "PersistentData");
        int maxFrames = args.Length > 2 && args[2] != "" ? int.Parse(args[2]) : 3000;
        Queue<string[]> events = new Queue<string[]>(args.Length > 4 ? File.ReadAllLines(args[4])
            .Select(l => l.Split(new[] { ' ' }, 5, StringSplitOptions.RemoveEmptyEntries)).Where(e => e.Length >= 3) : new string[0][]);

        Directory.CreateDirectory(data);
        Application.streamingAssetsPath = Path.GetFullPath(package);
        Application.persistentDataPath = Path.GetFullPath(data);
        Resources.RootFolder = Path.Combine(baseDir, "Resources");

        GameMain main = MakeScene();
        if (args.Length > 3 && args[3] != "")
        {
            foreach (GameObject prefab in AssetBundle.LoadFromFile(Path.GetFullPath(args[3])).LoadAllAssets<GameObject>())
                UnityEngine.Object.Instantiate(prefab).name = prefab.name;
        }

        // A few frames more after the launch and the last event, so that what they started can
        // finish its first steps.
        int tail = 30, sinceEnd = 0;
        for (int frame = 0; frame < maxFrames && tail > 0; frame++)
        {
            Engine.Frame(1f / 30f);
            if (main == null || main.IsLaunchEnded)
            {
                while (events.Count > 0 && int.Parse(events.Peek()[0]) <= sinceEnd)
                    Happen(events.Dequeue());
                sinceEnd++;
                if (events.Count == 0)
                    tail--;
            }
            System.Threading.Thread.Sleep(1);
        }
        Debug.Log("[Player] exit after " + Time.frameCount + " frames");
        return 0;
    }

    private static void Happen(string[] e)
    {
        Debug.Log("[Player] " + string.Join(" ", e.Skip(1)));
        GameObject go = GameObject.Find(e[2]);
        if (go == null)
            Debug.LogError("[Player] no object " + e[2]);
        else if (e[1] == "status")
            go.GetComponent<Vuforia.TrackableBehaviour>().SetStatus((Vuforia.TrackableBehaviour.Status)Enum.Parse(typeof(Vuforia.TrackableBehaviour.Status), e[3]));
        else if (e[1] == "message")
            go.SendMessage(e[3], e.Length > 4 ? e[4] : null);
        else if (e[1] == "click")
            go.GetComponent<Button>().onClick.Invoke();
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
