using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Tests
{
    /// <summary>
    /// Does the engine's part for a test, as the Player does: a fresh engine, a package copied from
    /// the shipped one into a folder of the test's own, a data folder, and the standard output captured.
    /// </summary>
    public sealed class TestHost : IDisposable
    {
        public readonly string Root;
        public readonly string Package;
        public readonly string Data;
        private readonly StringWriter output = new StringWriter();
        private readonly TextWriter oldOut;
        private AppServer.Server server;

        public TestHost()
        {
            Engine.Reset();
            ResetStatics();
            Root = Path.Combine(Path.GetTempPath(), "apptest-" + Guid.NewGuid().ToString("N"));
            Package = Path.Combine(Root, "package");
            Data = Path.Combine(Root, "data");
            CopyFolder(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), Package);
            Directory.CreateDirectory(Data);
            Application.streamingAssetsPath = Package;
            Application.persistentDataPath = Data;
            Application.platform = RuntimePlatform.Android;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Resources.RootFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
            oldOut = Console.Out;
            Console.SetOut(output);
        }

        /// <summary>What the program has written so far.</summary>
        public string Log
        {
            get { return output.ToString(); }
        }

        /// <summary>The scene's objects that the Player makes: the main object with the start component and the AR camera.</summary>
        public GameMain StartApp()
        {
            return Program.MakeScene();
        }

        /// <summary>
        /// Runs frames until the condition holds, or the count has run out and 20 s have passed
        /// (downloads take real time on a busy machine); says whether it held.
        /// </summary>
        public bool RunUntil(Func<bool> done, int maxFrames = 600)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 0; i < maxFrames || clock.ElapsedMilliseconds < 20000; i++)
            {
                if (done())
                    return true;
                Engine.Frame(1f / 30f);
                System.Threading.Thread.Sleep(1);
            }
            return done();
        }

        /// <summary>The app server stand-in in-process on an empty root, the package's settings pointed at it.</summary>
        public void Serve()
        {
            PointAt(server = new AppServer.Server(Path.Combine(Root, "server")));
        }

        /// <summary>Points the package's server settings at an in-process app server.</summary>
        public void PointAt(AppServer.Server appServer)
        {
            File.WriteAllText(Path.Combine(Package, "ServerConfig.txt"), "serverHost=" + appServer.Url + "\nresServerHost=" + appServer.Url + "\n");
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Frame(1f / 30f);
                System.Threading.Thread.Sleep(1);
            }
        }

        public void Dispose()
        {
            Console.SetOut(oldOut);
            server?.Dispose();
            Engine.Reset();
            ResetStatics();
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }

        /// <summary>The app's singletons outlive the engine's objects: start each test without them.</summary>
        private static void ResetStatics()
        {
            ClearStatic(typeof(TSingleton<ManagerCollect>), "_instance");
            ClearStatic(typeof(TSingleton<NetWorkMananger>), "_instance");
        }

        private static void ClearStatic(Type type, string field)
        {
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, null);
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }
    }
}
