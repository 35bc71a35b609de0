/*
 * Tests that start the Lua client the way launch does and then call into the bound C# types from
 * Lua. StartLua clears the LuaFileUtils and LocalFileManager singletons by reflection, copies a
 * bundle to Code/lua.unity3d under the runtime package path, gives Global.MainTick a fresh object
 * and runs InitLuaClientTask. StartShipped does this with the shipped bundle and returns
 * LuaClient's main state, which the tests drive with DoString and GetFunction. The checks cover
 * module lookup, static, instance and enum access, delegate events, argument errors, phone
 * messages and whether every generated wrap is registered and answers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using com.melbevex.framework;
using LuaInterface;
using UnityEngine;
using Xunit;

namespace App.Tests
{
    public class LuaTests
    {
        /// <summary>
        /// An empty component that only gives Global.MainTick an object; the client adds its own
        /// components, such as NativeListener and LuaClient, to that object.
        /// </summary>
        public class Tick : MonoBehaviour
        {
        }

        /// <summary>Launch task 5 as the launch runs it: the bundle put at Code/lua.unity3d of the runtime package.</summary>
        private static InitLuaClientTask StartLua(string bundleFile)
        {
            // Clearing both singletons lets each test get instances created under its own host
            // instead of ones kept from an earlier test.
            typeof(LuaFileUtils).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            typeof(LocalFileManager).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            string target = AppPlatform.GetRuntimePackagePath() + "Code/lua.unity3d";
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(bundleFile, target, true);
            Global.MainTick = new GameObject("Main").AddComponent<Tick>();
            InitLuaClientTask task = new InitLuaClientTask();
            // StartTask is called directly and the caller checks IsDone right away, so the task is
            // expected to finish within this call.
            task.StartTask();
            return task;
        }

        private static LuaState StartShipped(TestHost host)
        {
            host.Serve();
            StartLua(Path.Combine(host.Package, "Code/lua.unity3d"));
            LuaState lua = LuaClient.GetMainState();
            Assert.NotNull(lua);
            return lua;
        }

        /// <summary>The Lua client starts from a lua bundle of the test's own and runs its Main(); its modules are found as a/b.lua and a/b.lua.bytes.</summary>
        [Fact]
        public void LuaClientRunsMainFromTheBundle()
        {
            using (TestHost host = new TestHost())
            {
                string src = Path.Combine(host.Root, "lua");
                Directory.CreateDirectory(Path.Combine(src, "game"));
                // Main.lua requires one module by dotted name and one by slash path; Words exists
                // only as a .lua.bytes file. Main prints a value from each, so the log line proves
                // both lookups worked.
                File.WriteAllText(Path.Combine(src, "Main.lua"), "require 'game.Config'\nrequire 'game/Words'\nfunction Main() print('own Main ' .. Config.n .. ' ' .. Words.w) end");
                File.WriteAllText(Path.Combine(src, "game/Config.lua"), "Config = { n = 7 }");
                File.WriteAllText(Path.Combine(src, "game/Words.lua.bytes"), "Words = { w = 'hi' }");
                string bundle = Path.Combine(host.Root, "lua.unity3d");
                // The source folder is zipped into the bundle file that StartLua installs.
                ZipFile.CreateFromDirectory(src, bundle);

                InitLuaClientTask task = StartLua(bundle);

                Assert.True(task.IsDone() && task.IsSucceed());
                Assert.Contains("own Main 7 hi", host.Log);
                // The absence of the shipped Main's start message shows that only the test's own
                // Main ran.
                Assert.DoesNotContain("Lua Main() started", host.Log);
                Assert.DoesNotContain("LuaException", host.Log);
                Assert.NotNull(Global.MainTick.GetComponent<NativeListener>());
                // The client must add NativeListener to the MainTick object and register the
                // LuaClient there as the static instance.
                Assert.Same(Global.MainTick.GetComponent<LuaClient>(), LuaClient.Instance);
            }
        }

        /// <summary>Lua calls a static function, an instance method through a property, reads an enum value.</summary>
        [Fact]
        public void LuaCallsStaticsInstancesAndEnums()
        {
            using (TestHost host = new TestHost())
            {
                LuaState lua = StartShipped(host);
                Assert.Contains("Lua Main() started", host.Log);
                // The config file is written into the runtime package so ReadConfig has known
                // content to return.
                File.WriteAllText(AppPlatform.GetRuntimePackagePath() + "app.json", "{\"a\":1}");

                // The script checks three kinds of access. MD5String is a static call, the config
                // is read through the Instance property, and the enum checks show that
                // IntToEnum(1) gives the very Move value and that Instance is the same object on
                // each read.
                lua.DoString(@"
                    local T = DG.Tweening.Core.DOTweenAnimationType
                    print('md5=' .. NativeBridge.MD5String('abc'))
                    print('cfg=' .. LocalFileManager.Instance:ReadConfig('app.json'))
                    print('enum=' .. tostring(T.Move), rawequal(T.IntToEnum(1), T.Move), LocalFileManager.Instance == LocalFileManager.Instance)");

                Assert.Contains("md5=900150983cd24fb0d6963f7d28e17f72", host.Log);
                Assert.Contains("cfg={\"a\":1}", host.Log);
                Assert.Contains("enum=Move\ttrue\ttrue", host.Log);
            }
        }

        /// <summary>A getter and a setter (GestureManager.CanRecognize), and SlideHandler subscribed from Lua, raised by a swipe, then removed.</summary>
        [Fact]
        public void LuaSetsAPropertyAndHearsAnEventRaisedInCSharp()
        {
            using (TestHost host = new TestHost())
            {
                LuaState lua = StartShipped(host);
                GestureManager gm = new GameObject("FingerGestures").AddComponent<GestureManager>();
                host.Frames(1);
                // After a frame, FingerGestures stays disabled until CanRecognize is set to true.
                Assert.False(gm.GetComponent<FingerGestures>().enabled);

                // onSlide is a local captured by both functions, so Unsubscribe removes the same
                // function that Subscribe added with +.
                lua.DoString(@"
                    local function onSlide(mode) print('slide ' .. mode) end
                    function Subscribe(gm)
                        print('before', gm.CanRecognize)
                        gm.CanRecognize = true
                        print('after', gm.CanRecognize)
                        gm.SlideHandler = gm.SlideHandler + onSlide
                    end
                    function Unsubscribe(gm) gm.SlideHandler = gm.SlideHandler - onSlide end");
                lua.GetFunction("Subscribe").Call(gm);
                Assert.True(gm.CanRecognize && gm.GetComponent<FingerGestures>().enabled);
                Assert.Contains("before\tfalse", host.Log);
                Assert.Contains("after\ttrue", host.Log);

                // A mostly horizontal swipe toward larger x must report mode 1, and a mostly
                // vertical swipe toward smaller y mode 4.
                FingerGestures.SimulateSwipe(new Vector2(100, 500), new Vector2(600, 520));
                FingerGestures.SimulateSwipe(new Vector2(300, 900), new Vector2(310, 200));
                Assert.Contains("slide 1", host.Log);
                Assert.Contains("slide 4", host.Log);

                lua.GetFunction("Unsubscribe").Call(gm);
                // A swipe toward smaller x after unsubscribing must print nothing; a "slide 2"
                // line would show the handler was still attached.
                FingerGestures.SimulateSwipe(new Vector2(600, 500), new Vector2(100, 500));
                Assert.DoesNotContain("slide 2", host.Log);
                Assert.DoesNotContain("LuaException", host.Log);
            }
        }

        /// <summary>A wrong argument count or argument type is a Lua error naming the cause; uncaught in a call from C#, it is logged.</summary>
        [Fact]
        public void WrongArgumentsGiveALuaErrorNamingTheCause()
        {
            using (TestHost host = new TestHost())
            {
                LuaState lua = StartShipped(host);
                lua.DoString(@"
                    print('caught', select(2, pcall(LocalFileManager.Instance.ReadConfig, 5, 'x')))
                    function Bad() local s = NativeBridge.MD5String('a', 'b') return s end");
                lua.GetFunction("Bad").Call();

                Assert.Contains("caught\t", host.Log);
                Assert.Contains("expected LocalFileManager, got", host.Log);
                Assert.Contains("LuaException: [string \"LuaState.DoString\"]:3: no overload for method takes '2' arguments", host.Log);
            }
        }

        /// <summary>A phone event sent to NativeListener reaches LuaBridge with its argument.</summary>
        [Fact]
        public void PhoneEventReachesLuaBridge()
        {
            using (TestHost host = new TestHost())
            {
                StartShipped(host);
                // The message goes to the MainTick object named Main, where the NativeListener
                // forwards it to LuaBridge with the string argument.
                GameObject.Find("Main").SendMessage("StopRecordVideo", "12");
                Assert.Contains("LuaBridge.StopRecordVideo(12)", host.Log);
            }
        }

        /// <summary>Each class that has a wrap has its table under its full name, and one of its members answers from Lua.</summary>
        [Fact]
        public void EveryWrapIsBoundAndCallable()
        {
            // Each key is a wrapped class's full name and each value a Lua expression that must
            // not be nil. Entries starting with o. read components collected by SetObj, and "or
            // true" covers calls that return nothing.
            Dictionary<string, string> member = new Dictionary<string, string>
            {
                { "ARRecord", "o.ARRecord.frameRate" },
                { "BatchResourceRequestWrap", "BatchResourceRequestWrap.New():RequestResource()" },
                { "FullPageDrag", "o.FullPageDrag.scrolllimit" },
                { "GPSLocationManager", "o.GPSLocationManager.Latitude" },
                { "GestureManager", "o.GestureManager.CanRecognize" },
                { "SoundManager", "o.SoundManager:StopEffectSound('none') or true" },
                { "LoadingLayer", "LoadingLayer.GetProgressVal()" },
                { "LocalFileManager", "LocalFileManager.Instance:ReadConfig('none')" },
                { "MultiplyRemoteResourceDownloadTask", "MultiplyRemoteResourceDownloadTask.New('none', nil, nil)" },
                { "NativeBridge", "NativeBridge.MD5String('')" },
                { "NetWorkMananger", "NetWorkMananger.Instance:JudgeRuntimePlatformIsIOS()" },
                { "RecordTheScreen", "RecordTheScreen.GetLastVideoPath() or true" },
                { "RemoteResourceManager", "RemoteResourceManager.Instance" },
                { "SelectorContent", "o.SelectorContent:GetChooseIndex()" },
                { "ServerUserInfo", "ServerUserInfo.Instance:GetWorkNo()" },
                { "ShareUtil", "ShareUtil.GetSaveVideoPath()" },
                { "DG.Tweening.Core.DOTweenAnimationType", "DG.Tweening.Core.DOTweenAnimationType.Move" },
                { "System.Collections.Generic.List_UITemplateFlag", "NativeBridge.FindAllUITemplate().Count" },
                { "VuforiaManager", "VuforiaManager.Instance:CloseFlash() or true" },
                { "VuforiaScreenCapture", "o.VuforiaScreenCapture" },
                { "YLGifMaker", "YLGifMaker.Instance" },
                { "UnityEngine.GameObject", "UnityEngine.GameObject.Find('Objs')" },
            };
            // Wrap classes are found by a Register(LuaState) method. Their names lose the Wrap
            // suffix, underscores turn into dots, and .List. goes back to .List_. For example,
            // System_Collections_Generic_List_UITemplateFlagWrap becomes
            // System.Collections.Generic.List_UITemplateFlag, and BatchResourceRequestWrapWrap
            // becomes BatchResourceRequestWrap.
            List<string> wrapped = typeof(LuaBinder).Assembly.GetTypes()
                .Where(t => t.Name.EndsWith("Wrap") && t.GetMethod("Register", new[] { typeof(LuaState) }) != null)
                .Select(t => t.Name.Substring(0, t.Name.Length - 4).Replace('_', '.').Replace(".List.", ".List_")).ToList();
            // The sorted sets must match, so a new wrap without an entry, or an entry with no
            // wrap, fails here.
            Assert.Equal(member.Keys.OrderBy(k => k), wrapped.OrderBy(k => k));

            using (TestHost host = new TestHost())
            {
                LuaState lua = StartShipped(host);
                GameObject go = new GameObject("Objs", typeof(RectTransform));
                new GameObject("row", typeof(UnityEngine.UI.Text)).transform.SetParent(go.transform);
                // The components reach Lua as a script takes them: the object by name, the component by type name.
                lua.DoString("o = {} function SetObj(n) o[n] = UnityEngine.GameObject.Find('Objs'):GetComponent(n) end");
                // Each component is added to Objs and then fetched from Lua by type name into o,
                // keyed by the same name.
                foreach (Type t in new[] { typeof(ARRecord), typeof(FullPageDrag), typeof(GPSLocationManager), typeof(GestureManager), typeof(SelectorContent), typeof(SoundManager), typeof(VuforiaManager), typeof(VuforiaScreenCapture) })
                {
                    go.AddComponent(t);
                    lua.GetFunction("SetObj").Call(t.Name);
                }
                // Failures are collected instead of thrown, so one run reports every class that
                // fails.
                List<string> failed = new List<string>();
                foreach (KeyValuePair<string, string> m in member)
                {
                    try
                    {
                        // The two asserts give separate messages, so a failure tells whether the
                        // class table is missing or the member gave nil.
                        lua.DoString(string.Format("assert(type({0}) == 'table', 'no class table') assert(({1}) ~= nil, 'member gives nil')", m.Key, m.Value));
                    }
                    catch (LuaException e)
                    {
                        failed.Add(m.Key + ": " + e.Message);
                    }
                }
                Assert.Empty(failed);
            }
        }
    }
}
