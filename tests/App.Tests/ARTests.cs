/*
 * Runs xUnit tests of the app's AR layer inside a TestHost: one drives Vuforia from Lua through
 * NativeBridge and checks dataset loading, the generated cylinder mesh, camera, tracker, flash and
 * unloading; the other two set a target's status by hand and check how the event handlers show or
 * hide content and drive its video. StartScene, Target and Content build the scene each test
 * needs, and ResetVuforia clears static singletons first, because those outlive one test's host.
 * Lua print output lands in host.Log, which the tests search for callback lines, and host.Frames
 * and RunUntil advance the engine so frame-driven handlers and callbacks get to run.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using LuaInterface;
using UnityEngine;
using Vuforia;
using Xunit;
using Object = UnityEngine.Object;
using MediaState = VideoPlayerHelper.MediaState;
using FocusMode = Vuforia.CameraDevice.FocusMode;
using Direction = Vuforia.CameraDevice.CameraDirection;
using Status = Vuforia.TrackableBehaviour.Status;

namespace App.Tests
{
    public class ARTests
    {
        /// <summary>From Lua through NativeBridge: start, a dataset made for the run, device calls.</summary>
        [Fact]
        public void VuforiaFromLua()
        {
            // The host is disposed when the using block ends, including when an assertion throws
            // partway.
            using (TestHost host = new TestHost())
            {
                LuaState lua = StartScene(host);
                // The dataset goes under the runtime resource path because the Lua call below
                // names it only relatively, as qcar/set.xml.
                Directory.CreateDirectory(AppPlatform.GetRuntimeResPath() + "qcar");
                // Three targets of two kinds: image targets a and c and cylinder target b, so the
                // checks below can tell the components each kind gets.
                File.WriteAllText(AppPlatform.GetRuntimeResPath() + "qcar/set.xml", "<QCARConfig><Tracking>"
                    + "<ImageTarget name=\"a\" size=\"0.2 0.1\"/><CylinderTarget name=\"b\" sideLength=\"0.1\" "
                    + "topDiameter=\"0.05\" bottomDiameter=\"0.08\"/><ImageTarget name=\"c\" size=\"0.3 0.3\"/>"
                    + "</Tracking></QCARConfig>");
                // Two scene targets of no loaded dataset keep the same default name.
                new GameObject("ImageTarget", typeof(ImageTargetBehaviour));
                new GameObject("ImageTarget", typeof(ImageTargetBehaviour));
                // cb returns a closure that prints its tag and the result code, so a successful
                // init shows in the log as "init 0" and a failed call as, for example, "missing
                // -1".
                lua.DoString("function cb(what) return function(code) print(what .. ' ' .. code) end end "
                    + "NativeBridge.InitVuforia(cb('init')) NativeBridge.LoadQCAR('qcar/set.xml', 'set', cb('load'))");
                // Assert.True fails if RunUntil gives up before both callbacks have logged
                // success.
                Assert.True(host.RunUntil(() => host.Log.Contains("init 0") && host.Log.Contains("load 0"), 30));

                // Each target has the component its type asks for; the cone is sized in the object's
                // scale (0.1): radii 0.25 and 0.4, length 1; inside faces only, the bottom open.
                Assert.NotNull(GameObject.Find("a").GetComponent<TurnOffBehaviour>());
                Assert.NotNull(GameObject.Find("c").GetComponent<TurnOffBehaviour>());
                GameObject b = GameObject.Find("b");
                Assert.NotNull(b.GetComponent<MaskOutBehaviour>());
                // A missing file calls back -1 and leaves the loaded dataset as it was: nothing retries.
                lua.DoString("NativeBridge.LoadQCAR('qcar/nothing.xml', 'none', cb('missing'))");
                // A few frames give the failing load time to call back before the log is searched.
                host.Frames(3);
                Assert.Contains("missing -1", host.Log);
                // Exactly one MeshFilter on b shows the failed load neither removed the cylinder
                // nor built it a second mesh.
                Assert.Single(b.GetComponents<MeshFilter>());
                // Lua's print separates its arguments with tabs, so "target\tb" means the known id
                // gave back b; what the unknown id z gives is not checked.
                lua.DoString("print('target', NativeBridge.GetTrackTargetById('b'), NativeBridge.GetTrackTargetById('z'))");
                Assert.Contains("target\tb", host.Log);
                Vector3[] cone = b.GetComponent<MeshFilter>().mesh.vertices;
                // Worked numbers: bottomDiameter 0.08 halves to 0.04 and topDiameter 0.05 to
                // 0.025, which in the 0.1 scale become radii 0.4 and 0.25; sideLength 0.1 becomes
                // length 1, so y spans -0.5 to 0.5 and the top ring sits at y 0.5.
                Assert.Equal(new[] { 0.5f, 0.4f, 0.25f }, new[] { cone.Max(v => v.y), cone.Max(v => v.x),
                    cone.Where(v => v.y > 0.49f).Max(v => v.x) }.Select(f => (float)System.Math.Round(f, 3)));
                // With 32 segments the side takes two triangles per segment (64) and the top cap
                // one each (32), 96 triangles or 288 indices; the open bottom adds none, and
                // inside-only faces are not doubled.
                Assert.Equal((32 * 2 + 32) * 3, b.GetComponent<MeshFilter>().mesh.triangles.Length);
                // No centre vertex at the bottom, which an end cap would need.
                Assert.DoesNotContain(new Vector3(0f, -0.5f, 0f), cone);

                CameraDevice camera = CameraDevice.Instance;
                ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
                Assert.True(camera.IsStarted && tracker.IsActive);
                // Initialisation leaves the camera in continuous autofocus, the mode the switch
                // below resets and the touch restores.
                Assert.Equal(FocusMode.FOCUS_MODE_CONTINUOUSAUTO, camera.CurrentFocusMode);
                lua.DoString("NativeBridge.PauseVuforiaCamera() NativeBridge.DisableVuforiaTracker()");
                Assert.False(camera.IsStarted || tracker.IsActive);
                lua.DoString("NativeBridge.PlayVuforiaCamera() NativeBridge.EnableVuforiaTracker() "
                    + "NativeBridge.SetVuforiaMaxImageTargetNum(3)");
                Assert.True(camera.IsStarted && tracker.IsActive);
                Assert.Equal(3, VuforiaUnity.GetHintValue(VuforiaUnity.VuforiaHint.HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS));

                // The switch starts the other camera with the focus reset; the call, then a touch, set it again.
                lua.DoString("NativeBridge.SwitchFrontOrBackCamera()");
                Assert.Equal(Direction.CAMERA_FRONT, camera.GetCameraDirection());
                Assert.Equal(FocusMode.FOCUS_MODE_NORMAL, camera.CurrentFocusMode);
                lua.DoString("NativeBridge.CameraAutoFocus()");
                Assert.Equal(FocusMode.FOCUS_MODE_CONTINUOUSAUTO, camera.CurrentFocusMode);
                lua.DoString("NativeBridge.SwitchFrontOrBackCamera()");
                Assert.True(camera.IsStarted && camera.CurrentFocusMode == FocusMode.FOCUS_MODE_NORMAL);
                Assert.Equal(Direction.CAMERA_BACK, camera.GetCameraDirection());
                // A touch count of 1 for a single frame acts as one tap; setting it back to 0
                // keeps later frames from seeing a touch.
                Input.touchCount = 1;
                host.Frames(1);
                Input.touchCount = 0;
                Assert.Equal(FocusMode.FOCUS_MODE_CONTINUOUSAUTO, camera.CurrentFocusMode);

                lua.DoString("VuforiaManager.Instance:OpenFlash()");
                Assert.True(camera.IsTorchOn);
                lua.DoString("VuforiaManager.Instance:CloseFlash()");
                Assert.False(camera.IsTorchOn);
                lua.DoString("NativeBridge.DisableVuforia()");
                // Disabling stops both the camera and the video background, and enabling restores
                // both.
                Assert.False(camera.IsStarted || VideoBackgroundManager.Instance.enabled);
                lua.DoString("NativeBridge.EnableVuforia()");
                Assert.True(camera.IsStarted && VideoBackgroundManager.Instance.enabled);

                // Unloading drops the dataset and its objects; a second unload finds no such dataset.
                lua.DoString("NativeBridge.UnLoadQCAR('set', cb('unload')) NativeBridge.UnLoadQCAR('set', cb('again'))");
                // One frame is enough for both unload callbacks to log.
                host.Frames(1);
                Assert.Contains("unload 0", host.Log);
                Assert.Contains("again -1", host.Log);
                Assert.Null(GameObject.Find("b"));
                Assert.Empty(tracker.GetDataSets());
            }
        }

        /// <summary>
        /// A find shows the content, resumes a ready, paused, stopped or ended video and pauses
        /// other playing ones; a loss hides it and pauses the video after 2 s unless found again before.
        /// </summary>
        [Fact]
        public void HandlerShowsHidesAndDrivesVideo()
        {
            using (TestHost host = new TestHost())
            {
                TrackableBehaviour target = Target<TrackableEventHandler>("t");
                // t's content starts active, yet after the first frame it is hidden, since the
                // target has not been found.
                GameObject content = Content(target, true);
                // A second target's video is started before t is found, so the find has a playing
                // video to pause.
                VideoPlaybackBehaviour other = Content(Target<TrackableEventHandler>("o"), true)
                    .GetComponent<VideoPlaybackBehaviour>();
                VideoPlayerHelper video = content.GetComponent<VideoPlaybackBehaviour>().VideoPlayer;
                host.Frames(1);
                Shown(content, false);

                other.VideoPlayer.Play(false, 0);
                target.SetStatus(Status.DETECTED);
                Shown(content, true);
                Assert.Equal(MediaState.PLAYING, video.GetStatus());
                Assert.Equal(MediaState.PAUSED, other.CurrentState);

                // Lost, then found again within 2 s: it keeps playing.
                target.SetStatus(Status.NOT_FOUND);
                Shown(content, false);
                // LIMITED right after TRACKED counts as a loss again and restarts the 2 s delay:
                // the video still plays 55 frames later and is paused 10 frames after that, which
                // places the 2 s between those frame counts.
                host.Frames(45);
                target.SetStatus(Status.TRACKED);
                target.SetStatus(Status.LIMITED);
                host.Frames(55);
                Assert.Equal(MediaState.PLAYING, video.GetStatus());
                host.Frames(10);
                Assert.Equal(MediaState.PAUSED, video.GetStatus());
                float at = video.GetCurrentPosition();
                // The position only grew while the video played, so the resume below can be
                // checked against it.
                Assert.True(at > 3f);

                // EXTENDED_TRACKED counts as a find and resumes the paused video where it stopped,
                // to within three decimal places.
                target.SetStatus(Status.EXTENDED_TRACKED);
                Assert.Equal(MediaState.PLAYING, video.GetStatus());
                Assert.Equal(at, video.GetCurrentPosition(), 3);
                video.Stop();
                target.SetStatus(Status.DETECTED);
                Assert.Equal(MediaState.PLAYING, video.GetStatus());
                // Starting at 100, past the 10 s duration set in Content, leaves the video at its
                // end, and a find then plays it again from 0.
                video.Play(false, 100);
                Assert.Equal(MediaState.REACHED_END, video.GetStatus());
                target.SetStatus(Status.DETECTED);
                Assert.Equal(MediaState.PLAYING, video.GetStatus());
                Assert.Equal(0f, video.GetCurrentPosition());
            }
        }

        /// <summary>The ForLy handler tells Lua and switches its filter; the wireframe one reaches inactive children.</summary>
        [Fact]
        public void LyTellsLuaWireframeReachesInactive()
        {
            using (TestHost host = new TestHost())
            {
                // The Lua client and the AR object, whose filter is looked up below, come from the
                // started scene.
                StartScene(host);
                TrackableBehaviour target = Target<TrackableEventHandlerForLy>("poster");
                target.gameObject.AddComponent<DefaultTrackableEventHandler>();
                target.GetComponent<TrackableEventHandlerForLy>().PrepareForLy();
                GameObject content = Content(target, true);
                VideoPlaybackBehaviour video = content.GetComponent<VideoPlaybackBehaviour>();
                // The includeInactive flag finds the filter even while its object is inactive.
                Behaviour filter = GameObject.Find("AR").GetComponentInChildren<CameraFilterPack_Drawing_Manga_Flash_Color>(true);
                host.Frames(1);
                // The ForLy handler reports a loss to Lua already on the first frame, before any
                // status is set.
                Assert.Contains("YLVuforiaManager.OnLostTrackable(poster)", host.Log);

                target.SetStatus(Status.DETECTED);
                Assert.Contains("YLVuforiaManager.OnTrackable(poster)", host.Log);
                Shown(content, true);
                Assert.True(filter.enabled);
                Assert.Equal(MediaState.PLAYING, video.CurrentState);
                target.SetStatus(Status.NOT_FOUND);
                // Splitting on the message gives one more piece than it has occurrences, so 2
                // means this loss plus the one from the first frame.
                Assert.Equal(2, host.Log.Split("YLVuforiaManager.OnLostTrackable(poster)").Length - 1);
                Shown(content, false);
                Assert.False(filter.enabled);
                Assert.Equal(MediaState.PAUSED, video.CurrentState);

                TrackableBehaviour wire = Target<WireframeTrackableEventHandler>("w");
                // The wireframe content starts inactive, with its renderer, collider and
                // WireframeBehaviour all disabled, so the find must enable components on an
                // inactive child.
                GameObject hidden = Content(wire, false);
                hidden.AddComponent<WireframeBehaviour>().enabled = false;
                hidden.GetComponent<Renderer>().enabled = hidden.GetComponent<Collider>().enabled = false;
                host.Frames(1);
                wire.SetStatus(Status.DETECTED);
                Shown(hidden, true);
                wire.SetStatus(Status.NOT_FOUND);
                Shown(hidden, false);
            }
        }

        /// <summary>The Player's AR objects (no launch) and the Lua client running the shipped lua bundle.</summary>
        private static LuaState StartScene(TestHost host)
        {
            // Reset first, so no camera, tracker, hints or Lua loader from an earlier test carry
            // over.
            ResetVuforia();
            host.Serve();
            host.StartApp();
            // Main is destroyed at once, so the app does not launch and only the AR objects
            // remain.
            Object.DestroyImmediate(GameObject.Find("Main"));
            // The lua bundle is registered before the LuaClient is added, so the shipped scripts
            // can be found when the client starts.
            LuaFileUtils.Instance.AddSearchBundle("lua", AssetBundle.LoadFromFile(Path.Combine(host.Package, "Code/lua.unity3d")));
            new GameObject("Lua").AddComponent<LuaClient>();
            return LuaClient.GetMainState();
        }

        private static void Shown(GameObject go, bool on)
        {
            Assert.Equal(on, go.GetComponent<Renderer>().enabled);
            Assert.Equal(on, go.GetComponent<Collider>().enabled);
            // A child without a WireframeBehaviour yields on itself, so this check passes for
            // either value.
            Assert.Equal(on, go.GetComponent<WireframeBehaviour>()?.enabled ?? on);
        }

        private static TrackableBehaviour Target<THandler>(string name) where THandler : Component
        {
            // The ImageTargetBehaviour is added with the object and is what GetComponent returns,
            // so tests set the status on it.
            GameObject go = new GameObject(name, typeof(ImageTargetBehaviour));
            go.AddComponent<THandler>();
            return go.GetComponent<TrackableBehaviour>();
        }

        /// <summary>A child with a renderer, a collider and a video (loaded at its Start).</summary>
        private static GameObject Content(TrackableBehaviour target, bool active)
        {
            // Every call writes the same one-byte file; only its existence is needed, since the 10
            // s duration comes from m_duration.
            string file = Path.Combine(Application.persistentDataPath, "v.mp4");
            File.WriteAllBytes(file, new byte[1]);
            GameObject child = new GameObject("content", typeof(MeshRenderer), typeof(BoxCollider));
            child.transform.SetParent(target.transform);
            VideoPlaybackBehaviour video = child.AddComponent<VideoPlaybackBehaviour>();
            video.m_path = file;
            video.m_duration = 10f;
            // Activation comes last, after the path and duration are set, so the video loads with
            // them at its Start.
            child.SetActive(active);
            return child;
        }

        /// <summary>The device stand-ins and the app's singletons outlive the engine's objects.</summary>
        private static void ResetVuforia()
        {
            // The fields are private statics, so reflection is the only way to reach them; a
            // renamed field makes GetField return null and the next call throw.
            const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
            typeof(CameraDevice).GetField("sInstance", flags).SetValue(null, null);
            typeof(TrackerManager).GetField("sInstance", flags).SetValue(null, null);
            typeof(LuaFileUtils).GetField("instance", flags).SetValue(null, null);
            ((System.Collections.IDictionary)typeof(VuforiaUnity).GetField("sHints", flags).GetValue(null)).Clear();
            VuforiaManager.Instance = null;
        }
    }
}
