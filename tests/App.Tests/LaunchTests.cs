/*
 * Drives the app's launch end to end and checks what it leaves behind: the captured log, files
 * under the data folder, and static state. Each test makes a fresh TestHost, and where the server
 * matters, a root holding Android/version.txt, Android/checklist.txt and MD5-named files under
 * Android/res, served in-process and pointed at by the package's settings. It then starts the
 * scene or a single task and pumps frames with RunUntil until the launch ends or an error line
 * appears. Most assertions read host.Log, so AssertInOrder checks the order of logged lines. The
 * cases cover the version comparison, the update download, update errors and the loading layer
 * driven from Lua.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using com.melbevex.framework;
using LuaInterface;
using UnityEngine;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// The launch from the start component to OnLaunchEnd, on a package copied by the
    /// test and a server root the test makes.
    /// </summary>
    public class LaunchTests
    {
        /// <summary>
        /// Lowercase hex of the MD5. This is the form ServerFile names served files by and writes
        /// after the "|" of a check list line.
        /// </summary>
        private static string Md5(byte[] bytes)
        {
            return Convert.ToHexStringLower(MD5.HashData(bytes));
        }

        /// <summary>
        /// The app server stand-in on a root of the test's own holding the package's version (the
        /// test adds the check list, lines "path|md5", and the files under res/ by their MD5); the
        /// package's settings point at it.
        /// </summary>
        private static AppServer.Server MakeServer(TestHost host, string version, out string root)
        {
            root = Path.Combine(host.Root, "server");
            // Created even when no file is served, so ServerFile can write into res/ without
            // creating it first.
            Directory.CreateDirectory(Path.Combine(root, "Android/res"));
            // The server's version. The version task logs it beside the client's, as "[Version]
            // client:1.0.0, server:1.0.0".
            File.WriteAllText(Path.Combine(root, "Android/version.txt"), version);
            AppServer.Server server = new AppServer.Server(root);
            // Rewrites the package's ServerConfig.txt. Every test here calls this before the app
            // or task starts. The caller owns the returned server and disposes it through its
            // using block.
            host.PointAt(server);
            return server;
        }

        /// <summary>A check list line for content, with the content put on the server by its MD5.</summary>
        private static string ServerFile(string root, string path, string content, string servedContent = null)
        {
            // The check list line always carries the MD5 of content. When servedContent is given,
            // the file stored under that name holds different bytes. For example, "{}" is listed
            // but "{ }" is served, so the download misses its MD5.
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            string md5 = Md5(bytes);
            File.WriteAllText(Path.Combine(root, "Android/res", md5), servedContent ?? content);
            return path + "|" + md5;
        }

        private static void AssertInOrder(string log, params string[] lines)
        {
            // Each search starts just past the end of the previous match. The lines must therefore
            // appear in the given order and must not overlap. An expected line that repeats needs
            // a second occurrence in the log.
            int at = 0;
            foreach (string line in lines)
            {
                int next = log.IndexOf(line, at, StringComparison.Ordinal);
                Assert.True(next >= 0, "missing in order: " + line);
                at = next + line.Length;
            }
        }

        /// <summary>The five tasks in order, Lua's Main, the end and Vuforia's start.</summary>
        [Fact]
        public void LaunchRunsTheFiveTasksToOnLaunchEnd()
        {
            string root;
            using (TestHost host = new TestHost())
            using (MakeServer(host, "1.0.0", out root))
            {
                // The manifest singleton outlives the engine: start without one.
                typeof(AssetManifestManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                GameMain main = host.StartApp();
                // Waits up to 3000 frames, but never less than RunUntil's 20 seconds. On failure
                // the whole log becomes the assertion message.
                Assert.True(host.RunUntil(() => main.IsLaunchEnded, 3000), host.Log);

                // With equal versions, the log goes from the unpack tips straight to Lua's Main,
                // with no update tip in between.
                AssertInOrder(host.Log,
                    "[LoadingLayer] show", "[LoadingLayer] tips: 正在初始化",
                    "[LoadingLayer] tips: 开始解包资源", "[LoadingLayer] progress: 100", "[LoadingLayer] tips: 解包资源文件完成",
                    "[LoadingLayer] tips: 正在检查更新", "[Version] client:1.0.0, server:1.0.0",
                    "Lua Main() started", "Launcher End!!!!", "[LoadingLayer] hide", "[OnLaunchEnd]");
                Assert.False(LoadingLayer.IsShow);
                Assert.NotNull(GameObject.Find("UIRoot/MessageCanvas/Templates/DialogBoxTemplate(Clone)").GetComponent<DialogBox>());
                // Hiding leaves the last tip and the full progress in place, so both can still be
                // read back afterwards.
                Assert.Equal("正在检查更新", LoadingLayer.textTips.text);
                Assert.Equal(100, LoadingLayer.GetProgressVal());
                Assert.Equal("1.0.0", Global.clientVersion);
                // The unpack copied the Lua bundle from the package into runtime/package under the
                // data folder.
                Assert.True(File.Exists(Path.Combine(host.Data, "runtime/package/Code/lua.unity3d")));
                Assert.True(AssetManifestManager.Instance.HasManifest());
                Assert.True(Vuforia.VuforiaBehaviour.Instance.IsStarted);
                // The Launcher object is removed only after a successful launch. LauncherTests
                // finds it still present after a failure.
                Assert.Null(GameObject.Find("Launcher"));
                Assert.DoesNotContain("Exception", host.Log);
            }
        }

        /// <summary>
        /// An installed copy is replaced when the bundled main number differs, its minor number
        /// is greater, or equal with a greater last number; otherwise it stays.
        /// </summary>
        [Theory]
        [InlineData("2.0.0", "1.5.5", true)]
        [InlineData("1.0.0", "2.0.0", true)]
        [InlineData("1.2.0", "1.1.9", true)]
        [InlineData("1.0.3", "1.0.2", true)]
        [InlineData("1.0.5", "1.1.0", false)]
        [InlineData("1.0.0", "1.0.0", false)]
        [InlineData("1.1.0", "1.2.0", false)]
        [InlineData("1.2.0", "1.2.3", false)]
        public void UnpackExtractsOnlyANewerBundledVersion(string bundled, string installed, bool extracts)
        {
            // Rows trace the rule. For 1.2.0 against 1.1.9, the minor 2 beats 1, so the copy is
            // replaced despite the smaller last number. For 1.0.5 against 1.1.0, the minor 0 is
            // less than 1, so it stays.
            using (TestHost host = new TestHost())
            {
                string runtime = Path.Combine(host.Data, "runtime/package");
                Directory.CreateDirectory(runtime);
                File.WriteAllText(Path.Combine(runtime, "version.txt"), installed);
                // Marks the installed copy, so that an extraction shows up as a changed
                // res_config.txt.
                File.WriteAllText(Path.Combine(runtime, "res_config.txt"), "installed");
                File.WriteAllText(Path.Combine(host.Package, "version.txt"), bundled);

                // The task runs alone, without the launcher or a server, and gets 100 frames.
                UnpackageTask task = new UnpackageTask();
                task.StartTask();
                Assert.True(host.RunUntil(task.IsDone, 100));

                Assert.True(task.IsSucceed());
                // clientVersion follows whichever copy ends up installed.
                Assert.Equal(extracts ? bundled : installed, Global.clientVersion);
                Assert.Equal(extracts, File.ReadAllText(Path.Combine(runtime, "res_config.txt")) != "installed");
            }
        }

        /// <summary>A newer server version downloads the one changed file and writes the version.</summary>
        [Fact]
        public void VersionUpdateDownloadsTheChangedFile()
        {
            string root;
            using (TestHost host = new TestHost())
            using (MakeServer(host, "1.0.1", out root))
            {
                string lua = Path.Combine(host.Package, "Code/lua.unity3d");
                string config = "{\"arbrowser\": [\"ARBrowser/Atlas/arBrowser\", \"New/Res\"]}";
                // The Lua bundle is listed with the MD5 of the package's own copy, which is the
                // copy the unpack installs, so it counts as unchanged. res_config.txt is listed
                // with the new content's MD5, so it is the one file to download.
                File.WriteAllLines(Path.Combine(root, "Android/checklist.txt"), new[]
                {
                    "Code/lua.unity3d|" + Md5(File.ReadAllBytes(lua)),
                    ServerFile(root, "res_config.txt", config),
                });
                GameMain main = host.StartApp();
                Assert.True(host.RunUntil(() => main.IsLaunchEnded, 3000), host.Log);

                string runtime = Path.Combine(host.Data, "runtime/package/");
                Assert.Equal(config, File.ReadAllText(runtime + "res_config.txt"));
                // The server's version is written to the runtime copy only once the update
                // completes.
                Assert.Equal("1.0.1", File.ReadAllText(runtime + "version.txt"));
                Assert.Equal("1.0.1", Global.clientVersion);
                Assert.Contains("[Version] download res_config.txt", host.Log);
                Assert.DoesNotContain("[Version] download Code/lua.unity3d", host.Log);
                AssertInOrder(host.Log, "[LoadingLayer] tips: 更新完成", "Lua Main() started", "[OnLaunchEnd]");
            }
        }

        /// <summary>The version update's error paths: the task fails with its code, the package keeps its version and nothing later starts.</summary>
        [Theory]
        [InlineData("md5", 107)]
        [InlineData("repeat", 104)]
        public void VersionUpdateErrorStopsTheLaunch(string fault, int code)
        {
            string root;
            using (TestHost host = new TestHost())
            using (MakeServer(host, "1.0.1", out root))
            {
                // The "md5" case lists the MD5 of "{}" but serves "{ }", which ends in code 107.
                // The "repeat" case lists the same line twice, which ends in code 104.
                string line = ServerFile(root, "res_config.txt", "{}", fault == "md5" ? "{ }" : null);
                File.WriteAllLines(Path.Combine(root, "Android/checklist.txt"), fault == "repeat" ? new[] { line, line } : new[] { line });
                host.StartApp();
                Assert.True(host.RunUntil(() => host.Log.Contains("@Launcher error!!"), 3000), host.Log);
                // Ten more frames give any later task the chance to start and log, so the negative
                // assertions below actually mean something.
                host.Frames(10);

                Assert.Contains("@Launcher error!! code:" + code + ",", host.Log);
                // The runtime package keeps the version it was unpacked with, 1.0.0.
                Assert.Equal("1.0.0", File.ReadAllText(Path.Combine(host.Data, "runtime/package/version.txt")).Trim());
                Assert.DoesNotContain("Lua Main() started", host.Log);
                Assert.DoesNotContain("Launcher End!!!!", host.Log);
            }
        }

        /// <summary>The loading layer from Lua through LoadingLayerWrap.</summary>
        [Fact]
        public void LoadingLayerFromLua()
        {
            using (TestHost host = new TestHost())
            using (LuaState lua = new LuaState())
            {
                LuaBinder.Bind(lua);
                lua.DoString("LoadingLayer.Show() LoadingLayer.SetProgressbarTips('tip') LoadingLayer.SetProgressbarValue(42.9)"
                    + " LoadingLayer.SetRenderOrder(7) LoadingLayer.Stick()"
                    + " print('shown', LoadingLayer.IsShow, LoadingLayer.GetProgressVal(), LoadingLayer.GetRenderOrder())"
                    + " LoadingLayer.Hide() print('hidden', LoadingLayer.IsShow)");

                // Lua's print separates values with tabs. The progress set as 42.9 reads back as
                // 42, and the render order reads back as 7.
                Assert.Contains("shown\ttrue\t42\t7", host.Log);
                Assert.Equal("tip", LoadingLayer.textTips.text);
                Assert.Contains("hidden\tfalse", host.Log);
            }
        }
    }
}
