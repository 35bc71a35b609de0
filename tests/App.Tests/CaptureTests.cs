/*
 * Tests that drive the capture, album-picking, screen-recording, GIF-making and sharing components
 * through a TestHost, which advances frames and collects log output. Most calls go through a Lua
 * state bound with LuaBinder, in the same form scripts use. Calls to the phone are recorded in
 * AndroidJavaObject.Calls, and canned replies come from AndroidJavaObject.Answers. These static
 * collections and ShareUtil's image list outlive a single test, so tests clear them before acting.
 * The helpers build named object hierarchies, the tagged AR camera and a bound Lua state, and read
 * the first argument of the last recorded phone call.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using cn.sharerec;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GifDecoder = Sdcb.SimdCodecs.Gif.GifDecoder;
using GifInfo = Sdcb.SimdCodecs.Gif.GifInfo;

namespace App.Tests
{
    public class CaptureTests
    {
        /// <summary>
        /// Creates a named object with the given component types and, when a parent is given,
        /// attaches it with worldPositionStays false. Nested calls build paths such as
        /// AR/ARCamera/Camera, which later tests resolve by name through GameObject.Find.
        /// </summary>
        private static GameObject Go(string name, GameObject parent = null, params Type[] components)
        {
            GameObject go = new GameObject(name, components);
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            return go;
        }

        // AR/ARCamera/Camera, active as once Vuforia has started.
        private static Camera ArCamera()
        {
            // The innermost Go call runs first, so AR is created, then ARCamera under it, then
            // Camera under that. The MainCamera tag is the one Unity's Camera.main looks for.
            GameObject camera = Go("Camera", Go("ARCamera", Go("AR")), typeof(Camera));
            camera.tag = "MainCamera";
            return camera.GetComponent<Camera>();
        }

        private static LuaState NewLua()
        {
            LuaState lua = new LuaState();
            // Binding registers the wrapped classes as Lua tables. DelegateFactory.Init follows so
            // that Lua functions passed where C# expects a delegate, such as the SaveImg and
            // UploadImg callbacks, can be converted.
            LuaBinder.Bind(lua);
            DelegateFactory.Init();
            return lua;
        }

        private static string PhoneArg(string method)
        {
            // Last throws if no call of that name was recorded, which fails the test. Args[0] is
            // cast to string, so this suits only calls whose first argument is a file path.
            return (string)AndroidJavaObject.Calls.Last(c => c.MethodName == method).Args[0];
        }

        // Camera capture reuses its texture, screen capture hides the child UI; save and share write the one JPG.
        [Fact]
        public void CaptureSaveAndShareWriteOneScreenJpgForThePhone()
        {
            using (TestHost host = new TestHost())
            using (LuaState lua = NewLua())
            {
                // The screen size set here is the size the saved JPG must decode to further down.
                Screen.width = 1080; Screen.height = 1920;
                AndroidJavaObject.Calls.Clear();
                ShareUtil.ClearShareImg();
                ArCamera();
                // Photo and Buttons exist under Capture before VuforiaScreenCapture is added to
                // it.
                GameObject capture = Go("Capture", Go("UI", null, typeof(Canvas)));
                RawImage photo = Go("Photo", capture, typeof(RawImage)).GetComponent<RawImage>();
                GameObject buttons = Go("Buttons", capture);
                capture.AddComponent<VuforiaScreenCapture>();

                // The component is fetched by object name and type-name string, as a script would
                // do it, and kept in the Lua global c for the later DoString calls.
                lua.DoString("c = UnityEngine.GameObject.Find('Capture'):GetComponent('VuforiaScreenCapture') c:CaptureMain()");
                host.Frames(1);
                // After one frame the capture has finished, and no render texture may be left
                // active.
                Assert.Null(RenderTexture.active);
                Texture first = photo.texture;
                lua.DoString("c:CaptureMain()");
                host.Frames(1);
                // A second camera capture must write into the same texture object instead of
                // creating a new one.
                Assert.Same(first, photo.texture);

                lua.DoString("c:CaptureScreen()");
                // The buttons are hidden at once, before any frame runs; after the frame both
                // buttons and photo are visible again and the photo holds a new texture.
                Assert.False(buttons.activeSelf);
                host.Frames(1);
                Assert.True(buttons.activeSelf && photo.gameObject.activeSelf);
                Assert.NotSame(first, photo.texture);
                // Two camera captures and one screen capture give three stored images, so index 2
                // is the screen capture that save and share must write.
                Assert.Equal(3, ShareUtil.ShareImgs.Count);

                // SaveImg takes a Lua function; its print reaching the host log shows the callback
                // ran.
                lua.DoString("c:SaveImg(function() print('saved') end) c:ShareImg()");
                Assert.Contains("saved", host.Log);
                foreach (string method in new[] { "SaveImgToAlbum", "ShareImg" })
                {
                    // Each phone call gets a file path; the file must match the third stored image
                    // byte for byte, begin with the JPEG start marker FF D8 and decode at full
                    // screen size.
                    byte[] bytes = File.ReadAllBytes(PhoneArg(method));
                    Assert.Equal(ShareUtil.ShareImgs[2], bytes);
                    Assert.Equal(new byte[] { 0xFF, 0xD8 }, bytes.Take(2));
                    Texture2D decoded = new Texture2D(2, 2);
                    Assert.True(decoded.LoadImage(bytes));
                    Assert.Equal((1080, 1920), (decoded.width, decoded.height));
                }
                // A second save keeps the first.
                lua.DoString("c:SaveImg(nil)");
                // Two files in the save directory show that the second save added a file rather
                // than replacing the first.
                Assert.Equal(2, Directory.GetFiles(ShareUtil.GetSaveImgPath()).Length);
            }
        }

        // A picked picture comes as SelectiveCompletion, laid out by shape; the square capture lands on the model.
        [Fact]
        public void PickedPictureLayoutAndSquareCapture()
        {
            using (TestHost host = new TestHost())
            {
                // The album hierarchy uses fixed names, and the test keeps its own references to
                // the panel, button, scroll view, grid content and label so it can read them back.
                GameObject album = Go("Album", null, typeof(ScreenShoot));
                GameObject panel = Go("AlbumPanel", album);
                Button confirm = Go("ConfirmBtn", panel, typeof(Button)).GetComponent<Button>();
                ScrollRect scroll = Go("Scroll View", panel, typeof(ScrollRect)).GetComponent<ScrollRect>();
                GameObject content = Go("Content", Go("Viewport", scroll.gameObject), typeof(RectTransform), typeof(GridLayoutGroup));
                GameObject makeGif = Go("MakeGIF", album);
                Text label = Go("Text", Go("CameraBtn", makeGif), typeof(Text)).GetComponent<Text>();
                GameObject model = Go("Model", null, typeof(MeshRenderer));
                // The model gets a material so its mainTexture can be read after confirming. It
                // starts inactive so its activation can be checked.
                model.GetComponent<Renderer>().sharedMaterial = new Material();
                model.SetActive(false);
                ScreenShoot shoot = album.GetComponent<ScreenShoot>();
                shoot.preImage = Go("PreImage", content, typeof(RawImage)).GetComponent<RawImage>();
                shoot.adjustmentObject = model.transform;
                GameObject listener = Go("NativeListener", null, typeof(NativeListener));
                // One frame lets the new components start before pictures arrive.
                host.Frames(1);

                // picture size -> cell size, content size, horizontal and vertical scroll
                var cases = new[]
                {
                    (1000, 2000, new Vector2(750, 1500), new Vector2(750, 1310), false, true),
                    (2000, 1000, new Vector2(1310, 750), new Vector2(1310, 750), true, false),
                    (500, 500, new Vector2(750, 750), new Vector2(750, 750), false, false),
                };
                // Each case gives the picture width and height, then the expected cell size,
                // content size, horizontal scroll and vertical scroll. For example, a tall
                // 1000x2000 picture expects 750x1500 cells in a 750x1310 content with vertical
                // scrolling only, while a 500x500 picture expects 750x750 with no scrolling.
                foreach (var (w, h, cell, size, hor, ver) in cases)
                {
                    // A blank PNG of the case's size is written to the host data folder and its
                    // path is sent to the listener the way the phone reports a picked picture.
                    string path = Path.Combine(host.Data, w + "x" + h + ".png");
                    File.WriteAllBytes(path, new Texture2D(w, h).EncodeToPNG());
                    listener.SendMessage("SelectiveCompletion", path);
                    // Loading spans frames, so the check waits up to 100 frames for a preview
                    // whose height equals h. The heights differ between cases, so the previous
                    // case's texture cannot satisfy it.
                    Assert.True(host.RunUntil(() => shoot.preImage.texture != null && shoot.preImage.texture.height == h, 100));
                    Assert.Equal((cell, size, hor, ver), (content.GetComponent<GridLayoutGroup>().cellSize, ((RectTransform)content.transform).rect.size, scroll.horizontal, scroll.vertical));
                }

                // Confirming at two screen widths expects a square texture as wide as the screen:
                // 750x750, then 1080x1080.
                foreach (int width in new[] { 750, 1080 })
                {
                    Screen.width = width;
                    confirm.onClick.Invoke();
                    host.Frames(1);
                    Texture shown = model.GetComponent<Renderer>().material.mainTexture;
                    Assert.Equal((width, width), (shown.width, shown.height));
                    Assert.True(model.activeSelf && makeGif.activeSelf && !panel.activeSelf);
                    // Confirming also shows MakeGIF, hides the panel and sets the camera button
                    // label to the fixed text.
                    Assert.Equal("单击预览", label.text);
                }
            }
        }

        // Start and stop alternate the recorder; the last video loads, plays, ends and is saved.
        [Fact]
        public void ScreenVideoLoadsPlaysEndsAndIsSavedAndWebViewFits()
        {
            using (TestHost host = new TestHost())
            using (LuaState lua = NewLua())
            {
                AndroidJavaObject.Calls.Clear();
                Screen.width = 1080; Screen.height = 1920;
                GameObject camera = ArCamera().gameObject;
                GameObject manager = Go("VideoManager", null, typeof(MediaPlayerCtrl));
                GameObject image = Go("VideoImage");
                MediaPlayerCtrl player = manager.GetComponent<MediaPlayerCtrl>();
                // Two start/stop rounds: ShareREC is added to the AR camera on start and is gone
                // one frame after stop, and the last video path ends in the round number, such as
                // 2.mp4 after the second round.
                for (int i = 1; i <= 2; i++)
                {
                    lua.DoString("RecordTheScreen.StartRecord(UnityEngine.GameObject.Find('VideoManager'), UnityEngine.GameObject.Find('VideoImage'))");
                    Assert.True(camera.GetComponent<ShareREC>() != null);
                    lua.DoString("RecordTheScreen.StopRecord()");
                    host.Frames(1);
                    Assert.True(camera.GetComponent<ShareREC>() == null);
                    lua.DoString("print('last ' .. RecordTheScreen.GetLastVideoPath())");
                    // Only the newest log line starting with "last " is checked, so the first
                    // round's line cannot satisfy the second round.
                    Assert.EndsWith(i + ".mp4", host.Log.Split('\n').Last(l => l.StartsWith("last ")).Trim());
                }

                // LoadingREC loads the last video into the player on the VideoManager object
                // passed to StartRecord.
                lua.DoString("RecordTheScreen.LoadingREC()");
                Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.READY, player.GetCurrentState());
                lua.DoString("RecordTheScreen.Play()");
                // Playback starts over frames; play state 1 must appear within 60 frames, and Stop
                // brings both the player and the play state back down.
                Assert.True(host.RunUntil(() => RecordTheScreen.GetPlayState() == 1, 60));
                lua.DoString("RecordTheScreen.Stop() print('state ' .. RecordTheScreen.GetPlayState())");
                Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED, player.GetCurrentState());
                Assert.Contains("state 0", host.Log);

                lua.DoString("RecordTheScreen.SaveVideo()");
                // SaveVideo hands the last video's path to the phone's album call.
                Assert.Equal(RecordTheScreen.GetLastVideoPath(), PhoneArg("SaveImgToAlbum"));

                // The web view's insets come from its UI rect; hiding an inactive view is ignored.
                GameObject canvas = Go("Canvas", null, typeof(Canvas));
                RectTransform target = (RectTransform)Go("WebRect", canvas, typeof(RectTransform)).transform;
                // From (100, 200) to (980, 1700) on the screen.
                target.sizeDelta = new Vector2(880, 1500);
                // The 880x1500 rect sits 10 units below the centre of the 1080x1920 screen,
                // spanning (100, 200) to (980, 1700).
                target.anchoredPosition = new Vector2(0, -10);
                GameObject web = Go("WebView", null, typeof(UniWebView));
                web.AddComponent<UniWebAspect>().aspectUITarget = target;
                host.Frames(1);

                UniWebView view = web.GetComponent<UniWebView>();
                UniWebViewEdgeInsets insets = view.insets;
                // The insets are the gaps to the screen edges: left 100, right 1080 - 980 = 100,
                // bottom 200, top 1920 - 1700 = 220.
                Assert.Equal((220, 100, 200, 100), (insets.top, insets.left, insets.bottom, insets.right));

                // The true call shows the view. The false call made while the object is inactive
                // leaves it visible; once the object is active again, the same false call hides
                // it.
                lua.DoString("RecordTheScreen.HideOrShowUniWebView(UnityEngine.GameObject.Find('WebView'), true)");
                web.SetActive(false);
                RecordTheScreen.HideOrShowUniWebView(web, false);
                Assert.True(view.Visible);
                web.SetActive(true);
                lua.DoString("RecordTheScreen.HideOrShowUniWebView(UnityEngine.GameObject.Find('WebView'), false)");
                Assert.False(view.Visible);
            }
        }

        // One recorder until Release, none before Init; set up, stopped early and saved from Lua, a real GIF, events in order.
        [Fact]
        public void GifFromTheArCameraSavedFromLuaIsARealGif()
        {
            using (TestHost host = new TestHost())
            using (LuaState lua = NewLua())
            {
                // Clearing the static instance by reflection makes Instance build a fresh maker,
                // not one left by an earlier test.
                typeof(YLGifMaker).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                YLGifMaker maker = YLGifMaker.Instance;
                Camera camera = ArCamera();
                Camera other = Go("Other", null, typeof(Camera)).GetComponent<Camera>();
                // Before Init, StartRecord only logs that the maker is not initialised.
                lua.DoString("m = YLGifMaker.Instance m:StartRecord()");
                Assert.Contains("maker is not init!!", host.Log);
                // Both Init calls return true, yet only the first camera gets an ARRecord, so
                // while a recorder exists a second Init adds none.
                lua.DoString("function Cam(n) return UnityEngine.GameObject.Find(n):GetComponent('Camera') end "
                    + "print('init', m:Init(Cam('AR/ARCamera/Camera')), m:Init(Cam('Other')))");
                Assert.Contains("init\ttrue\ttrue", host.Log);
                Assert.True(other.GetComponent<ARRecord>() == null);
                ARRecord rec = camera.GetComponent<ARRecord>();

                // Setup configures the recorder and adds one Lua handler to each of the four
                // events; each handler prints the event name with its argument.
                lua.DoString(@"
function Setup(r)
    r:SetupRecord(false, 10, 10, 0, 1, 120, 90)
    for _, e in ipairs({ 'RecordDoneEvent', 'PreprocessingEvent', 'FileSaveProcessEvent', 'FileSavedEvent' }) do
        r[e] = r[e] + function(p) print('ev:' .. e .. ' ' .. tostring(p)) end
    end
end
function Save(r) r:SaveGif(false, 60, 0) end");
                lua.GetFunction("Setup").Call(rec);
                lua.DoString("m:StartRecord()");
                // Thirty frames are recorded before StopRecord, which raises RecordDoneEvent.
                host.Frames(30);
                lua.DoString("m:StopRecord()");
                Assert.Contains("ev:RecordDoneEvent", host.Log);
                lua.GetFunction("Save").Call(rec);

                GifInfo info = GifDecoder.ReadInfo(File.ReadAllBytes(rec.GetLastFilePath()));
                // The saved file's header must show a 60x45 GIF of 10 frames.
                Assert.Equal((60, 45, 10), (info.Width, info.Height, info.FrameCount));
                // The "ProcessEvent 0" and "ProcessEvent 100" markers match the
                // FileSaveProcessEvent prints. The first index must be found and the list must be
                // ascending; a missing later marker gives -1, which breaks the order, so every
                // event must appear, in sequence.
                int[] order = new[] { "ev:Record", "ev:Prep", "ProcessEvent 0", "ProcessEvent 100", "ev:FileSaved" }.Select(e => host.Log.IndexOf(e)).ToArray();
                Assert.True(order[0] >= 0 && order.SequenceEqual(order.OrderBy(i => i)));

                lua.DoString("m:Release()");
                // After Release the recorder reads as null, because Unity's equality treats
                // destroyed objects as null. A later Init can then attach a recorder to the other
                // camera, which the final Release removes again.
                Assert.True(rec == null);
                Assert.True(maker.Init(other));
                Assert.True(other.GetComponent<ARRecord>() != null);
                maker.Release();
            }
        }

        // ShareUtil calls from Lua reach the phone's activity; a callback gets the phone's answer.
        [Fact]
        public void ShareUtilCallsFromLuaReachThePhone()
        {
            using (TestHost host = new TestHost())
            using (LuaState lua = NewLua())
            {
                AndroidJavaObject.Calls.Clear();
                // The canned reply makes the phone's UploadImg return a URL. It is removed right
                // after the calls so later tests do not get it.
                AndroidJavaObject.Answers["UploadImg"] = "http://127.0.0.1/a.png";
                lua.DoString(@"
ShareUtil.SaveImgToAlbum('/sdcard/a.png')
ShareUtil.ShareFairyImg(2.9, 'a', 'b', 'c', 'd', 'e')
ShareUtil.UploadImg('/sdcard/a.png', function(url) print('uploaded ' .. url) end)");
                AndroidJavaObject.Answers.Remove("UploadImg");
                // The float 2.9 shows up as 2 in the recorded call, so ShareFairyImg's first
                // argument reaches the phone as an integer.
                Assert.Equal(new[] { "currentActivity.SaveImgToAlbum(/sdcard/a.png)", "currentActivity.ShareFairyImg(2, a, b, c, d, e)",
                    "currentActivity.UploadImg(/sdcard/a.png)" }, AndroidJavaObject.Calls.Select(c => c.ToString()));
                Assert.Contains("uploaded http://127.0.0.1/a.png", host.Log);
            }
        }
    }
}
