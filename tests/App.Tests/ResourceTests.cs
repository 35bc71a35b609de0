/*
 * Loads resources by name through ResourceManager and checks which bundles end up loaded. The
 * cases cover the runtime package, downloads checked by MD5, a sub-app driven from Lua, and
 * ReplacePublicUI's sprite and font swap. Boot clears the managers' singletons and then runs the
 * first three launch tasks, so each test starts from a freshly unpacked package without the
 * version update. Bundles are written as zip archives by Zip, and an "AssetBundleManifest" entry
 * lists bundles with their dependencies after a colon. Request and RequestBatch pump frames until
 * a callback answers. RequestBatch goes through Lua and reads its answer back out of the log.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using com.melbevex.framework;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace App.Tests
{
    public class ResourceTests
    {
        /// <summary>
        /// Resources by name from the runtime package, with the main manifest's dependencies,
        /// one async, a batch from Lua at once and async; a resource whose bundle is missing fails.
        /// </summary>
        [Fact]
        public void ResourcesLoadByNameWithDependenciesFromThePackage()
        {
            using (TestHost host = new TestHost())
            {
                // In the package's main manifest, arbrowser and shop each depend on common.
                Zip(host.Package + "/Android", "AssetBundleManifest", "arbrowser: common\nshop: common\ncommon");
                Zip(host.Package + "/common", "common.txt", "c");
                Zip(host.Package + "/shop", "panel.txt", "p");
                File.AppendAllText(host.Package + "/checklist.txt", "common\nshop\n");
                // Maps bundle names to resource paths. The arbrowser bundle comes with the copied
                // package, while shop is the one just zipped.
                File.WriteAllText(host.Package + "/res_config.txt", "{\"arbrowser\": [\"ARBrowser/Atlas/arBrowser\"], \"shop\": [\"Shop/Panel\"]}");
                Boot(host);

                // A single request answers 1. It loads arbrowser and its dependency common, but
                // leaves shop unloaded.
                Assert.Equal(1, Request(host, "ARBrowser/Atlas/arBrowser"));
                Assert.IsType<Texture2D>(NativeBridge.GetExisitAssetBundleAsset("arbrowser", "arBrowser"));
                Assert.Equal("c", ((TextAsset)NativeBridge.GetExisitAssetBundleAsset("common", "common")).text);
                Assert.Null(NativeBridge.GetExisitAssetBundleAsset("shop", "panel"));

                // The answer reads as follows: RequestResource returned true, two resources
                // loaded, and the last progress reported was 1.0.
                Assert.Equal("true\t2\t1.0", RequestBatch(host, "Shop/Panel", "ARBrowser/Atlas/arBrowser"));
                Assert.Equal("p", ((TextAsset)NativeBridge.GetExisitAssetBundleAsset("shop", "panel")).text);
                // A name with no bundle makes RequestResource return false and loads nothing. The
                // progress still ends at 1.0.
                Assert.Equal("false\t0\t1.0", RequestBatch(host, "Missing/Thing"));
                Assert.Equal(0, Request(host, "Missing/Thing"));
            }
        }

        /// <summary>
        /// With the server: downloaded bundles come by MD5 (one with a package dependency,
        /// then a batch with a sub-app's) and are cached; bytes that miss their MD5 fail and are not written; a
        /// cached file with the right MD5 is read without the server.
        /// </summary>
        [Fact]
        public void DownloadedResourcesAreCheckedByMD5()
        {
            using (TestHost host = new TestHost())
            {
                // dl depends on common, which the package holds. The downloads bring only dl
                // itself.
                Zip(host.Package + "/Android", "AssetBundleManifest", "dl: common\ncommon");
                Zip(host.Package + "/common", "common.txt", "c");
                File.AppendAllText(host.Package + "/checklist.txt", "common\n");
                string srv = host.Root + "/srv/Android/res/";
                Directory.CreateDirectory(srv);
                string md5A = Serve(srv, Zip(null, "a.txt", "A"), null);
                string md5B = Serve(srv, Zip(null, "b.txt", "B"), null);
                // Stored under the MD5 of other bytes, so whatever is fetched under this name can
                // never match it.
                string md5Bad = Serve(srv, Zip(null, "x.txt", "X"), Util.MD5String("other"));
                using (AppServer.Server server = new AppServer.Server(host.Root + "/srv"))
                {
                    host.PointAt(server);
                    Boot(host);
                    DWNResourceManager.Instance.AddResourceMD5("dl", md5A);
                    // Sub-app 12's "dl2" is requested below as res/12/dl2 and cached under 12/dl2
                    // in the runtime res folder.
                    LocalFileManager.Instance.AddSubAppDWNResourceMD5(12, "dl2", md5B);
                    DWNResourceManager.Instance.AddResourceMD5("bad", md5Bad);
                    string res = AppPlatform.GetRuntimeResPath();

                    Assert.Equal(1, Request(host, "dl"));
                    // The cached file holds exactly the served bytes.
                    Assert.Equal(md5A, Util.MD5File(res + "dl"));
                    Assert.Equal("c", ((TextAsset)NativeBridge.GetExisitAssetBundleAsset("common", "common")).text);
                    // A failed MD5 check answers 0 and writes no file.
                    Assert.Equal(0, Request(host, "bad"));
                    Assert.False(File.Exists(res + "bad"));

                    // One good name and one bad one make RequestResource return false, with one
                    // resource loaded.
                    Assert.Equal("false\t1\t1.0", RequestBatch(host, "res/12/dl2", "bad"));
                    Assert.Equal("B", ((TextAsset)NativeBridge.GetExisitAssetBundleAsset("res/12/dl2", "b")).text);
                    Assert.Equal(md5B, Util.MD5File(res + "12/dl2"));
                    Assert.False(File.Exists(res + "bad"));

                    Global.AssetLoadManager.UnloadAssetBundle("dl");
                    // With the bundle unloaded and gone from the server, the request still answers
                    // 1. It can only have come from the cached file, whose MD5 matches.
                    File.Delete(srv + md5A);
                    Assert.Equal(1, Request(host, "dl"));
                }
            }
        }

        /// <summary>
        /// From Lua: a sub-app loads (its Lua requirable, its resources mapped, its Build
        /// manifest registered so a resource brings its dependency), its configs are written and
        /// read but not outside its folder, it unloads and its cache clears.
        /// </summary>
        [Fact]
        public void SubAppLoadsConfiguresUnloadsAndClearsFromLua()
        {
            using (TestHost host = new TestHost())
            {
                Boot(host);
                // Sub-app 12's folder sits under the runtime res path, the same place downloads
                // are cached.
                string app = AppPlatform.GetRuntimeResPath() + "12/";
                Directory.CreateDirectory(app);
                Zip(app + "script.unity3d", "app12/main.lua", "return { name = 'twelve' }");
                // This manifest names its bundles with the res/12/ prefix, as they are requested.
                Zip(app + "Build", "AssetBundleManifest", "res/12/ui: res/12/common\nres/12/common");
                Zip(app + "ui", "icon.txt", "i");
                Zip(app + "common", "c.txt", "c");
                File.WriteAllText(app + "res_config.txt", "{\"Build\": [\"Build\"], \"ui\": [\"ui/icon\"]}");
                LuaState lua = new LuaState();
                LuaBinder.Bind(lua);
                // Initialized before Lua passes functions as callbacks.
                DelegateFactory.Init();
                lua.DoString("lfm = LocalFileManager.Instance\n" +
                    "lfm:LoadSubAppFiles(12, 'app12', function(r) print('loaded', r, require('app12.main').name) end)");
                // The callback's result 0 and the required module's name show that the sub-app's
                // Lua became requirable.
                Assert.True(host.RunUntil(() => host.Log.Contains("loaded\t0\ttwelve")));

                Assert.Equal(1, Request(host, "res/12/ui/icon"));
                // Requesting the icon also loaded its dependency from the sub-app's Build
                // manifest.
                Assert.NotNull(Global.AssetLoadManager.GetDownloadedAssetBundle("res/12/common", out _));

                // The six printed values, in order: the write succeeds, the read returns "{}", a
                // write into another folder is refused, and a read that climbs out of the folder
                // gives an empty string. Then ReadConfig finds res_config.txt but returns an empty
                // string for a path outside its folder.
                lua.DoString("print('cfg', lfm:WriteSubAppConfig(12, 'a.json', '{}'), lfm:ReadSubAppConfig(12, 'a.json'),\n" +
                    "lfm:WriteSubAppConfig(12, '../123/a.json', '{}'), lfm:ReadSubAppConfig(12, '../12/../../package/res_config.txt') == '',\n" +
                    "lfm:ReadConfig('res_config.txt') ~= '', lfm:ReadConfig('../res/12/a.json') == '')");
                Assert.Contains("cfg\ttrue\t{}\tfalse\ttrue\ttrue\ttrue", host.Log);

                lua.DoString("lfm:UnLoadSubAppFiles(12, 'app12', function(r) print('unloaded', r) end)\n" +
                    "print('cleared', lfm:ClearSubAppCache(12), lfm:IsSunAppCache(12))");
                Assert.Contains("unloaded\t0", host.Log);
                Assert.Contains("cleared\ttrue\tfalse", host.Log);
                Assert.Null(Global.AssetLoadManager.GetDownloadedAssetBundle("res/12/ui", out _));
                // Once the bundle is unloaded and the cache is cleared, the same request that
                // answered 1 now answers 0.
                Assert.Equal(0, Request(host, "res/12/ui/icon"));
                lua.Dispose();
            }
        }

        /// <summary>
        /// ReplacePublicUI gives its texts the font at once, then its images and buttons'
        /// named sprite states the atlas sprites (an empty name keeps the state), and removes itself.
        /// </summary>
        [Fact]
        public void ReplacePublicUISetsSpritesAndFontThenRemovesItself()
        {
            using (TestHost host = new TestHost())
            {
                Boot(host);
                GameObject go = new GameObject("PublicUI");
                // Kept inactive while its lists are filled. Activating it afterwards starts the
                // replacement.
                go.SetActive(false);
                ReplacePublicUI replace = go.AddComponent<ReplacePublicUI>();
                Image img = new GameObject("img").AddComponent<Image>();
                Button btn = new GameObject("btn").AddComponent<Button>();
                Text text = new GameObject("text").AddComponent<Text>();
                replace.imgs.Add(new PublicUIImageWrapper { img = img, spriteName = "arBrowser" });
                replace.btns.Add(new PublicUIButtonWrapper { btn = btn, pressSprName = "arBrowser", highLightSprName = "" });
                replace.texts.Add(text);
                go.SetActive(true);

                // The font is already set before any frame has run.
                Assert.Equal("msyh", text.font.name);
                // The sprites are only checked once the component has removed itself.
                Assert.True(host.RunUntil(() => go.GetComponent<ReplacePublicUI>() == null));
                Assert.Equal("arBrowser", img.sprite.name);
                Assert.Same(img.sprite, btn.spriteState.pressedSprite);
                // An empty name leaves the highlighted state as it was. The disabled state was
                // never named.
                Assert.Null(btn.spriteState.highlightedSprite);
                Assert.Null(btn.spriteState.disabledSprite);
            }
        }

        // The launch up to the resource config, as the Launcher runs it, without the version update and Lua.
        private static void Boot(TestHost host)
        {
            // Each manager's static _instance is cleared so that this Boot builds new ones.
            // LuaFileUtils keeps its instance in a field named differently.
            foreach (Type type in new[] { typeof(ResourceManager), typeof(DWNResourceManager), typeof(AssetManifestManager), typeof(LocalFileManager) })
            {
                type.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            }
            typeof(LuaFileUtils).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            // The tasks run in the launcher's order, each to completion before the next starts. A
            // failed task fails the test at once.
            foreach (ILaunchTask task in new ILaunchTask[] { new InitEnvironmentTask(), new UnpackageTask(), new InitConfigTask() })
            {
                task.StartTask();
                Assert.True(host.RunUntil(task.IsDone) && task.IsSucceed());
            }
        }

        private static int Request(TestHost host, string res)
        {
            // -1 means no answer yet. The wait ends as soon as the callback sets a value of zero
            // or more.
            int result = -1;
            ResourceManager.Instance.RequeseResourceAsync(res, r => result = r);
            Assert.True(host.RunUntil(() => result >= 0, 3000));
            return result;
        }

        // A batch of the names from Lua: RequestResource's answer, then RequestResourceAsync's count loaded and last progress.
        private static string RequestBatch(TestHost host, params string[] names)
        {
            // Only log text written after this point is searched, so an earlier batch's line is
            // never matched.
            int start = host.Log.Length;
            using LuaState lua = new LuaState();
            LuaBinder.Bind(lua);
            DelegateFactory.Init();
            // The second callback keeps the latest progress in p, and the first prints
            // RequestResource's result, the loaded count and that progress.
            lua.DoString("local b, p = BatchResourceRequestWrap.New()\nfor _, n in ipairs({'" + string.Join("', '", names) + "'}) do b:Push(n) end\n" +
                "local ok = b:RequestResource()\nb:RequestResourceAsync(function(n) print('batch', ok, n, p) end, function(v) p = v end)");
            Assert.True(host.RunUntil(() => host.Log.IndexOf("batch\t", start) >= 0, 3000));
            // The offset 6 skips "batch\t". The rest of that one line is the answer.
            return host.Log.Substring(host.Log.IndexOf("batch\t", start) + 6).Split('\n')[0].TrimEnd();
        }

        // Puts the bytes on the server under their MD5, or under the name given; gives that name.
        private static string Serve(string folder, byte[] bytes, string name)
        {
            // Without a name, the file is named by the MD5 of its bytes. A given name lets the
            // name and the content disagree.
            name = name ?? Util.MD5File(bytes);
            File.WriteAllBytes(folder + name, bytes);
            return name;
        }

        // A zip bundle of (entry, text) pairs, written to path unless null.
        private static byte[] Zip(string path, params string[] entries)
        {
            MemoryStream stream = new MemoryStream();
            // The stream is left open because the archive finishes writing when it is disposed.
            // Reading the bytes must therefore come after the using block.
            using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                // Entries come in pairs of name then text, for example ("a.txt", "A").
                for (int i = 0; i < entries.Length; i += 2)
                {
                    using (Stream s = zip.CreateEntry(entries[i]).Open())
                    {
                        s.Write(Encoding.UTF8.GetBytes(entries[i + 1]));
                    }
                }
            }
            if (path != null)
            {
                File.WriteAllBytes(path, stream.ToArray());
            }
            return stream.ToArray();
        }
    }
}
