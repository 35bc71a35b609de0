using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part and no more: sets the package and data folders, makes the scene's
/// objects, runs frames until the launch has ended (or a frame count) and exits.
/// Usage: Player [packageFolder] [dataFolder] [maxFrames] [sceneFolder] [eventsFile]
/// The scene folder's plain-text prefabs are the scene's further objects, made at start under their
/// names. The events file is what the phone, the camera and the user do: one line each, in frame
/// order, counted from the launch's end: "frame status object STATUS" (a Vuforia target's status),
/// "frame message object method [argument]" (a message from the phone), "frame click object" (a
/// button pressed), "frame drag x1 y1 x2 y2 steps", "frame swipe x1 y1 x2 y2", "frame pinch gap1 gap2
/// steps" (gestures), "frame pointer object begin|drag|end x y dx dy" (a pointer drag on a UI object),
/// "frame gps latitude longitude" or "frame gps off" (a GPS fix, or the user refusing it), "frame
/// pause seconds" (the app in the background that long).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string baseDir = AppContext.BaseDirectory;
        string package = args.Length > 0 && args[0] != "" ? args[0] : Path.Combine(baseDir, "StreamingAssets");
        string data = args.Length > 1 && args[1] != "" ? args[1] : Path.Combine(baseDir, "PersistentData");
        int maxFrames = args.Length > 2 && args[2] != "" ? int.Parse(args[2]) : 3000;
        Queue<string[]> events = new Queue<string[]>(args.Length > 4 && args[4] != "" ? File.ReadAllLines(args[4])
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
        // The line's numbers by their word's place.
        string[] words = string.Join(" ", e).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        Func<int, float> n = i => float.Parse(words[i], CultureInfo.InvariantCulture);
        GameObject go = GameObject.Find(e[2]);
        if (e[1] == "drag")
            FingerGestures.SimulateDrag(new Vector2(n(2), n(3)), new Vector2(n(4), n(5)), (int)n(6));
        else if (e[1] == "swipe")
            FingerGestures.SimulateSwipe(new Vector2(n(2), n(3)), new Vector2(n(4), n(5)));
        else if (e[1] == "pinch")
            FingerGestures.SimulatePinch(n(2), n(3), (int)n(4));
        else if (e[1] == "gps" && e[2] == "off")
            Input.location.isEnabledByUser = false;
        else if (e[1] == "gps")
        {
            Input.location.isEnabledByUser = true;
            Input.location.lastData = new LocationInfo { latitude = n(2), longitude = n(3) };
        }
        else if (e[1] == "pause")
        {
            // Every script hears the pause, that much time passes (in one frame), then every script hears the resume.
            Engine.ApplicationPause(true);
            Engine.Frame(n(2));
            Engine.ApplicationPause(false);
        }
        else if (go == null)
            Debug.LogError("[Player] no object " + e[2]);
        else if (e[1] == "status")
            go.GetComponent<Vuforia.TrackableBehaviour>().SetStatus((Vuforia.TrackableBehaviour.Status)Enum.Parse(typeof(Vuforia.TrackableBehaviour.Status), e[3]));
        else if (e[1] == "message")
            go.SendMessage(e[3], e.Length > 4 ? e[4] : null);
        else if (e[1] == "click")
            go.GetComponent<Button>().onClick.Invoke();
        else if (e[1] == "pointer")
        {
            // As the event system does: to each active and enabled drag handler on the object.
            PointerEventData data = new PointerEventData(null) { position = new Vector2(n(4), n(5)), delta = new Vector2(n(6), n(7)) };
            foreach (Behaviour b in go.GetComponents<Behaviour>().Where(b => b.isActiveAndEnabled))
            {
                if (e[3] == "begin")
                    (b as IBeginDragHandler)?.OnBeginDrag(data);
                else if (e[3] == "end")
                    (b as IEndDragHandler)?.OnEndDrag(data);
                else
                    (b as IDragHandler)?.OnDrag(data);
            }
        }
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
