/*
 * Drives the networking layer end to end. Each test calls Start to get a Server rooted in its own
 * temp folder, with the singletons reset and a Lua state whose Main does nothing, writes fixture
 * files with Put, then calls Lua or C# entry points. host.RunUntil and host.Frames advance frames
 * until the asynchronous callbacks have written their answers to the host log. Served counts
 * request lines in the server's log, so a test can prove that a cache, a tmp file or a shared
 * download saved a request. Put and Served read the root and syncLog fields, which Start sets, so
 * they only work after Start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using AppServer;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace App.Tests
{
    /// <summary>Requests, sessions, user info, remote resources and images against an in-process server stand-in on a free port.</summary>
    public class NetworkTests
    {
        // A 4x2 PNG.
        private const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAIAAADwyuo0AAAAEElEQVR4nGM4oaEBRwzIHAB22gjB9Lr9UAAAAABJRU5ErkJggg==";

        // A 1x1 PNG.
        private const string Dot = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==";

        /// <summary>
        /// An empty component; Start puts one on a new GameObject and stores it in Global.MainTick.
        /// </summary>
        public class Tick : MonoBehaviour { }

        /// <summary>
        /// Everything the server logs ends up here. It is only read through Served, under syncLog's
        /// lock.
        /// </summary>
        private readonly StringWriter serverLog = new StringWriter();
        /// <summary>
        /// Wraps serverLog for the server's own threads. Served must lock this wrapper, not
        /// serverLog, or it could read the StringWriter in the middle of a write.
        /// </summary>
        private TextWriter syncLog;
        /// <summary>
        /// The server's folder, set by Start. Put resolves its relative paths against it.
        /// </summary>
        private string root;

        /// <summary>A server on a temp root, the package pointed at it, statics cleared, the main object and the Lua client made.</summary>
        private Server Start(TestHost host)
        {
            // Kept under the host's temp root so files from one test never reach another.
            root = Path.Combine(host.Root, "server");
            Directory.CreateDirectory(root);
            // A single expression both hands the server its Log and keeps the wrapper in syncLog
            // for Served.
            Server server = new Server(root) { Log = syncLog = TextWriter.Synchronized(serverLog) };
            host.PointAt(server);
            // The instances live in private statics and would otherwise carry over from an earlier
            // test. They are nulled before AppPlatform.Initialize so the next access builds fresh
            // ones over this host's folders.
            foreach (Type type in new[] { typeof(RemoteImageManager), typeof(RemoteResourceManager), typeof(ServerUserInfo) })
                Clear(type, "_instance");
            Clear(typeof(UnityWebClientSingleton), "instance");
            Clear(typeof(LuaFileUtils), "instance");
            AppPlatform.Initialize();
            Directory.CreateDirectory(AppPlatform.GetRuntimePackagePath());
            // Code under test reads Global.MainTick, so it is set before any Lua runs.
            Global.MainTick = new GameObject("Main").AddComponent<Tick>();
            // A Main of the test's own in front of the shipped one, so that no request starts by itself.
            Directory.CreateDirectory(Path.Combine(root, "main"));
            // The script loads the LuaBridge and NetWork modules, so their tables exist for the
            // tests, and defines an empty Main.
            File.WriteAllText(Path.Combine(root, "main/Main.lua"), "require 'LuaBridge'\nrequire 'NetWork'\nfunction Main() end\n");
            // The test's "main" bundle must be registered before the shipped "lua" bundle, so
            // these two lines must not be swapped.
            LuaFileUtils.Instance.AddSearchBundle("main", AssetBundle.LoadFromFile(Path.Combine(root, "main")));
            LuaFileUtils.Instance.AddSearchBundle("lua", AssetBundle.LoadFromFile(Path.Combine(host.Package, "Code/lua.unity3d")));
            // The Lua client is created last, only after both search bundles are registered.
            new GameObject("Lua").AddComponent<LuaClient>();
            return server;
        }

        /// <summary>
        /// Nulls a private static field by reflection. If no field has that name, GetField returns
        /// null and the call throws NullReferenceException.
        /// </summary>
        private static void Clear(Type type, string field)
        {
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        /// <summary>Writes text or bytes under the server's root; a path ending in '/' gets the MD5 as name, which is returned.</summary>
        private string Put(string path, object content)
        {
            // content must be a byte[] or a string. Any other type throws InvalidCastException at
            // the cast.
            byte[] data = content as byte[] ?? Encoding.UTF8.GetBytes((string)content);
            // The MD5 covers exactly the bytes written, so a file named by it matches its own
            // content.
            string md5 = Util.MD5File(data);
            // Put("img/", png) writes root/img/<md5>. Put("user/list", "[1,2]") writes
            // root/user/list and still returns the MD5, which callers may ignore.
            string file = Path.Combine(root, path.EndsWith("/") ? path + md5 : path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, data);
            return md5;
        }

        /// <summary>
        /// Counts occurrences of the text anywhere in the log: n matches split the log into n + 1
        /// pieces. If the heartbeat line appears twice, the split gives 3 pieces and the result is
        /// 2. A prefix such as "GET /img/&lt;md5&gt;" also counts longer lines that begin with it.
        /// </summary>
        private int Served(string request)
        {
            lock (syncLog)   // the lock the synchronized writer takes
                return serverLog.ToString().Split(request).Length - 1;
        }

        [Fact]
        public void LuaRequestsReachTheServerAndAnswerTheLuaCallbacks()
        {
            using (TestHost host = new TestHost())
            using (Server server = Start(host))
            {
                // Fixtures for each parameter form in the Lua calls below. 'user/info' with one
                // parameter is expected to become the path user/info/42.
                Put("user/info/42", "{\"name\":\"ann\"}");
                Put("sys/notice.html", "notice");
                Put("user/list", "[1,2]");
                Put(Server.UsersFileName, "{\"tok\":{\"uid\":\"7\"}}");
                // One parameter: a path segment; none: the api kept whole; several: a query of the
                // string values; POST: the JSON body.
                LuaClient.GetMainState().DoString(@"
local function show(tag) return function(x) print(tag .. ' ' .. tostring(x)) end end
NetWork.Request('user/info', 'GET', {id = '42'}, show('single'), show('fail'))
NetWork.Request('sys/notice.html', 'GET', nil, show('plain'), show('fail'))
NetWork.Request('user/list', 'GET', '{""a"":""1"",""n"":3,""b"":""2""}', show('query'), show('fail'))
NetWork.Request('no/such', 'GET', nil, show('plain'), show('missing'))
NetWork.Request('user/accessToken.html', 'POST', {accessToken = 'tok'}, show('post'), show('fail'))
NetWork.Request('user/item', 'DELETE', {id = '42'}, show('deleted'), show('refused'))");
                // The failing calls print "missing 404" and "refused 404", so the failure callback
                // receives the HTTP status code.
                string[] answers = { "single {\"name\":\"ann\"}", "plain notice", "query [1,2]", "missing 404", "post {\"success\":true,\"data\":{\"uid\":\"7\"}}", "refused 404" };
                Assert.True(host.RunUntil(() => Array.TrueForAll(answers, host.Log.Contains)), host.Log);
                // The JSON string had keys a, n and b. The query keeps a=1 and b=2, drops the
                // numeric n, and ends with a trailing '&'.
                Assert.Equal(1, Served("GET /user/list/?a=1&b=2& -> 200"));
                // The single id parameter of a DELETE also becomes a path segment; the server has
                // no such file and answers 404.
                Assert.Equal(1, Served("DELETE /user/item/42 -> 404"));
                // Every request got its answer; none was left waiting.
                Assert.DoesNotContain("no request waits", host.Log);
            }
        }

        [Fact]
        public void VerifySessionAndSessionKeeper()
        {
            using (TestHost host = new TestHost())
            using (Server server = Start(host))
            {
                NetWorkMananger net = NetWorkMananger.Instance;
                ServerUserInfo info = ServerUserInfo.Instance;     // no token: true at once, no waiting layer
                List<bool> results = new List<bool>();
                // With no token the callback runs synchronously, so results is already filled on
                // return without running frames.
                net.VerifySession(results.Add);
                Assert.Equal(new[] { true }, results);
                Assert.DoesNotContain("LuaBridge.ShowWaitingLayer", host.Log);

                // The users file maps token "tok" to the record the server returns on
                // verification.
                Put(Server.UsersFileName, "{\"tok\":{\"accessToken\":\"tok\",\"nickname\":\"new\"}}");
                info.FromJson("{\"accessToken\":\"tok\",\"old\":\"x\"}");
                net.VerifySession(results.Add, false);
                // A successful verify replaces the local info with the server's record as a whole:
                // nickname comes from the server, and the local-only key "old" is gone.
                Assert.True(host.RunUntil(() => results.Count == 2));
                Assert.True(results[1]);
                Assert.Equal("new", info.GetVal("nickname"));
                Assert.Null(info.GetVal("old"));

                // An unknown token still reports true, but accessToken is removed from the local
                // info.
                info.FromJson("{\"accessToken\":\"bad\"}");
                net.VerifySession(results.Add, false);
                Assert.True(host.RunUntil(() => results.Count == 3));
                Assert.True(results[2]);
                Assert.Null(info.GetVal("accessToken"));

                // SessionKeeper: a heartbeat every 180 s, a re-verify after a pause of over 600 s.
                info.FromJson("{\"accessToken\":\"tok\"}");
                // The callback runs at once and clears results, so the last check in this test
                // reads the new answer at index 0.
                net.InitEnv(() => results.Clear());
                Assert.Empty(results);
                // Time is only checked once per frame. The first beat therefore falls in the frame
                // ending at 200 s, the first frame past 180 s, and the second at 400 s, 200 s
                // after it.
                for (int i = 0; i < 5; i++)
                    Engine.Frame(100f);                    // beats at 200 s and 400 s
                Assert.True(host.RunUntil(() => Served("GET /sys/heartbeat.html") == 2));
                // Thirty more frames must not add a third beat.
                host.Frames(30);
                Assert.Equal(2, Served("GET /sys/heartbeat.html"));

                int posts = Served("POST /user/accessToken.html");
                // A 300-second pause is below the 600-second limit, so resuming posts no new
                // access-token check.
                Engine.ApplicationPause(true);
                Engine.Frame(300f);
                Engine.ApplicationPause(false);
                host.Frames(20);
                Assert.Equal(posts, Served("POST /user/accessToken.html"));

                // A 700-second pause exceeds the limit. The session is marked stale as soon as the
                // app resumes, and exactly one new POST restores it behind the waiting layer.
                Engine.ApplicationPause(true);
                Engine.Frame(700f);
                Engine.ApplicationPause(false);
                Assert.False(net.IsSessionFresh);
                Assert.True(host.RunUntil(() => net.IsSessionFresh && host.Log.Contains("LuaBridge.HideWaitingLayer")));
                Assert.Equal(posts + 1, Served("POST /user/accessToken.html"));
                Assert.Contains("LuaBridge.ShowWaitingLayer", host.Log);

                // With the server gone, the request fails, and both the callback and
                // IsSessionFresh show it.
                server.Dispose();                           // an HTTP failure gives false
                net.VerifySession(results.Add, false);
                Assert.True(host.RunUntil(() => results.Count == 1));
                Assert.False(results[0]);
                Assert.False(net.IsSessionFresh);
            }
        }

        [Fact]
        public void UserInfoFileRoundTripAndPrefsFromLua()
        {
            using (TestHost host = new TestHost())
            using (Server server = Start(host))
            {
                // GetPrefs of an unset key gives an empty string (the empty part of "zh||w1"),
                // while GetVal of a missing key gives nil.
                LuaClient.GetMainState().DoString(@"
local info = ServerUserInfo.Instance
info:CleanKey('token')
info:FromJson('{""uid"":7,""name"":""ann"",""token"":""t""}')
info:SetPrefs('lang', 'zh')
info:SetWorkNo('w1')
print('uid=' .. info:GetVal('uid') .. ' missing=' .. tostring(info:GetVal('nope')) .. ' prefs=' .. info:GetPrefs('lang') .. '|' .. info:GetPrefs('unset') .. '|' .. info:GetWorkNo())");
                Assert.Contains("uid=7 missing=nil prefs=zh||w1", host.Log);
                // With false, the key leaves the in-memory info only; the saved file still holds
                // it, as the reload below shows.
                ServerUserInfo.Instance.CleanKey("token", false);
                Assert.Null(ServerUserInfo.Instance.GetVal("token"));
                // Nulling the singleton makes the next Instance build a new one, which reads the
                // saved file again.
                Clear(typeof(ServerUserInfo), "_instance");    // a new start reads the file
                Assert.Equal("t", ServerUserInfo.Instance.GetVal("token"));
                // The default form also removes the key from the file, so a reload no longer finds
                // it, while the other keys survive.
                ServerUserInfo.Instance.CleanKey("token");
                Clear(typeof(ServerUserInfo), "_instance");
                Assert.Null(ServerUserInfo.Instance.GetVal("token"));
                Assert.Equal("ann", ServerUserInfo.Instance.GetVal("name"));
            }
        }

        [Fact]
        public void RemoteResourceAndBatchesThroughTmp()
        {
            using (TestHost host = new TestHost())
            using (Server server = Start(host))
            {
                string res = AppPlatform.GetRuntimeResPath();
                // Three blobs are stored under their MD5 names, which the downloads below request
                // by.
                string ma = Put("Android/res/", "alpha"), mb = Put("Android/res/", "beta"), mc = Put("Android/res/", "gamma");
                string wrong = Util.MD5String("other");
                // This file is named for another content's MD5, so its bytes never match its name.
                Put("Android/res/" + wrong, "not what the name says");
                Put("Android/res/cfg.txt", "a.bin|" + ma);
                Directory.CreateDirectory(res + "tmp");
                // A partial tmp file whose content does not match its name. The test expects c.bin
                // to end up as the full "gamma", so the download does not use this file as it is.
                File.WriteAllText(res + "tmp/" + mc, "gam");    // left by an interrupted download

                // From Lua: the config (and a missing one), a single download, a batch.
                LuaClient.GetMainState().DoString(string.Format(@"
local m = RemoteResourceManager.Instance
m:InitRemoteConfig('cfg.txt', function(t) print('cfg ' .. t) end)
m:InitRemoteConfig('missing.txt', function(t) print('missing ' .. tostring(t)) end)
m:DownloadRemoteResource('one/a.bin', 'single', '{0}', function(ok) print('one ' .. tostring(ok)) end, nil)
local good = MultiplyRemoteResourceDownloadTask.New('batch', function(ok) print('good ' .. tostring(ok)) end, function(p) print('progress ' .. p) end)
good:Push('b.bin', '{1}')
good:Push('sub/c.bin', '{2}')
good:Push('d.bin', '{1}')
good:Start()
MultiplyRemoteResourceDownloadTask.New('none', function(ok) print('none ' .. tostring(ok)) end, nil):Start()", ma, mb, mc));
                // An empty batch, "none", still reports true. The full batch reports progress 1.0.
                string[] answers = { "cfg a.bin|" + ma, "missing nil", "one true", "good true", "progress 1.0", "none true" };
                Assert.True(host.RunUntil(() => Array.TrueForAll(answers, host.Log.Contains)), host.Log);
                Assert.Equal("alpha", File.ReadAllText(res + "single/one/a.bin"));
                Assert.Equal("beta", File.ReadAllText(res + "batch/b.bin"));
                Assert.Equal("gamma", File.ReadAllText(res + "batch/sub/c.bin"));
                // d.bin shares b.bin's MD5 and still gets its own copy at its own path.
                Assert.Equal("beta", File.ReadAllText(res + "batch/d.bin"));

                // A part whose bytes do not match its MD5 fails the batch: nothing is moved.
                RemoteResourceManager manager = RemoteResourceManager.Instance;
                List<string> ends = new List<string>();
                MultiplyRemoteResourceDownloadTask bad = new MultiplyRemoteResourceDownloadTask("batch2", ok => ends.Add("bad " + ok), null);
                bad.Push("a.bin", ma);
                bad.Push("b.bin", mb);
                bad.Push("x.bin", wrong);
                bad.Start();
                host.Frames(1);
                // Reads the manager's private download list by reflection; renaming that field
                // breaks this line.
                Assert.Equal(2, ((System.Collections.IList)typeof(RemoteResourceManager).GetField("downloadingQueue", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager)).Count);
                Assert.True(host.RunUntil(() => ends.Contains("bad False")));
                // The failed batch leaves no folder at all under its name.
                Assert.False(Directory.Exists(res + "batch2"));

                // The good parts stay in tmp; a single download of one is served from there into place.
                manager.DownloadRemoteResource("again/a.bin", "single", ma, ok => ends.Add("again " + ok), null);
                Assert.True(host.RunUntil(() => ends.Contains("again True")));
                Assert.Equal("alpha", File.ReadAllText(res + "single/again/a.bin"));
            }
        }

        [Fact]
        public void RemoteImageServedByMd5NameAndCachedOnDisk()
        {
            using (TestHost host = new TestHost())
            using (Server server = Start(host))
            {
                byte[] png = Convert.FromBase64String(Png);
                // Put returns the MD5 of the PNG, which serves as the image name.
                string md5 = Put("img/", png);
                string wrong = Util.MD5String("wrong");
                // The same bytes under a name that is not their MD5.
                Put("img/" + wrong, png);
                string cache = AppPlatform.GetRuntimePackagePath() + "img/";

                // The upper-case and lower-case forms of one name share one texture and one
                // request, so names are matched without regard to case.
                RawImage first = Slot(md5.ToUpperInvariant()), second = Slot(md5);
                Assert.True(host.RunUntil(() => first.texture != null && second.texture != null));
                Assert.Same(first.texture, second.texture);
                Assert.Equal(4, first.texture.width);
                Assert.Equal(1, Served("GET /img/" + md5));   // one load for both slots
                Assert.True(File.Exists(cache + md5));

                // The next start finds it on disk and asks the server nothing.
                Clear(typeof(RemoteImageManager), "_instance");
                // The server copy is removed, so the image below can only come from the disk
                // cache.
                File.Delete(Path.Combine(root, "img", md5));
                // The texture is already set when Slot returns, with no frames run, so a cached
                // file is loaded synchronously.
                Assert.Equal(4, Slot(md5).texture.width);
                Assert.Equal(1, Served("GET /img/" + md5));

                // A slot renamed while its image downloads keeps the new one, here read from disk.
                Clear(typeof(RemoteImageManager), "_instance");
                File.Delete(cache + md5);
                Put("img/", png);
                byte[] dot = Convert.FromBase64String(Dot);
                // The second image is already cached under its own MD5.
                File.WriteAllBytes(cache + Util.MD5File(dot), dot);
                RawImage renamed = Slot(md5);
                // imgName changes before the first download has finished.
                renamed.GetComponent<RemoteImage>().imgName = Util.MD5File(dot);
                renamed.GetComponent<RemoteImage>().Refresh();
                // The first download still completes and fills the cache.
                Assert.True(host.RunUntil(() => File.Exists(cache + md5)));
                host.Frames(2);
                // Width 1 means the slot shows the second image, not the 4-wide one that arrived
                // later.
                Assert.Equal(1, renamed.texture.width);

                // The image is downloaded once but, since its bytes don't match its name, it is
                // neither shown nor cached.
                RawImage bad = Slot(wrong);
                Assert.True(host.RunUntil(() => Served("GET /img/" + wrong) == 1));
                host.Frames(10);
                Assert.Null(bad.texture);
                Assert.False(File.Exists(cache + wrong));
            }
        }

        /// <summary>
        /// The object stays inactive while RemoteImage is added, so imgName is set before the
        /// component first runs when the object becomes active. No RawImage is added here; the test
        /// relies on RemoteImage bringing it.
        /// </summary>
        private static RawImage Slot(string name)
        {
            GameObject go = new GameObject("slot");
            go.SetActive(false);
            go.AddComponent<RemoteImage>().imgName = name;
            go.SetActive(true);
            return go.GetComponent<RawImage>();
        }
    }
}
