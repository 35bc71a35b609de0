/*
 * Tests the scene-side helpers: NativeBridge's static utilities called from C# and from Lua, and
 * the gesture, location, sound, picker, link, delay, particle and page-drag components. It ends
 * with the behaviour tree's NonePrioritySelectorNode. Tests that use a host make their own
 * TestHost, build hierarchies with Go and advance time with host.Frames or Engine.Frame. Lua-side
 * results are checked by reading what print wrote to host.Log. The drag-based components get their
 * pointer events from At. The last test needs no host: the Flag conditions and Leaf nodes record
 * what the selector asked of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Reflection;
using BehaviorTree;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace App.Tests;

public class SceneTests
{
    /// <summary>
    /// The components listed are added when the object is created; a null parent leaves it at the
    /// scene root.
    /// </summary>
    private static GameObject Go(string name, GameObject parent, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// Only y is varied. The x delta is always 30, and the y delta defaults to 0.
    /// </summary>
    private static PointerEventData At(float y, float dy = 0f)
    {
        return new PointerEventData(null) { position = new Vector2(0f, y), delta = new Vector2(30f, dy) };
    }

    // From Lua: renderers of direct children only, loop and layer through the tree, dropdown, AddTextLink reuse.
    [Fact]
    public void NativeBridgeHelpersFromLua()
    {
        using TestHost host = new TestHost();
        using LuaState lua = new LuaState();
        LuaBinder.Bind(lua);
        // Hierarchy root → child → grand, with renderers at every level and particles on root and
        // grand, so the checks can tell direct children from deeper ones.
        GameObject root = Go("root", null, typeof(MeshRenderer), typeof(ParticleSystem), typeof(BoxCollider));
        GameObject grand = Go("grand", Go("child", root, typeof(MeshRenderer)), typeof(MeshRenderer), typeof(ParticleSystem));
        Dropdown dd = new GameObject("dd").AddComponent<Dropdown>();
        Text text = new GameObject("link").AddComponent<Text>();
        lua.DoString(@"function scene(go, dd)
            NativeBridge.DisableRender(go, true); NativeBridge.SetPartcileLoop(go, true, false)
            NativeBridge.SetLayerRecursively(go, 8); NativeBridge.RemoveComponentByName(go, 'BoxCollider')
            NativeBridge.AddDropDownOption(dd, 'a'); NativeBridge.AddDropDownOption(dd, 'a')
        end
        function link(text, url) NativeBridge.AddTextLink(text, 'old'); NativeBridge.AddTextLink(text, url) end");
        lua.GetFunction("scene").Call(root, dd);
        lua.GetFunction("link").Call(text, "http://127.0.0.1/new");
        host.Frames(2);

        Assert.DoesNotContain("LuaException", host.Log);
        // DisableRender turned off the direct child's renderer but left the grandchild's on.
        Assert.False(root.transform.GetChild(0).GetComponent<Renderer>().enabled);
        Assert.True(grand.GetComponent<Renderer>().enabled);
        // SetPartcileLoop did reach the grandchild and turned looping off there.
        Assert.False(grand.GetComponent<ParticleSystem>().main.loop);
        Assert.Equal(8, grand.layer);
        Assert.Null(root.GetComponent<BoxCollider>());
        // The same option text added twice gives one option.
        Assert.Single(dd.options);
        // A second AddTextLink replaces the first instead of stacking: one LinkText with the new
        // URL and one child object.
        Assert.Equal("http://127.0.0.1/new", Assert.Single(text.GetComponents<LinkText>()).linkURL);
        Assert.Equal(1, text.transform.childCount);
    }

    // Search order, raycast layer mask, animator helpers, types, templates (the list and UI types from Lua).
    [Fact]
    public void NativeBridgeFindsRaysAnimatorsAndTemplates()
    {
        using TestHost host = new TestHost();
        GameObject root = new GameObject("root");
        Go("X", Go("A", root));
        GameObject deep = Go("X", Go("Y", Go("B", root)));
        // The X under B is three levels down and the one under A only two, yet the deeper X is the
        // one returned.
        Assert.Same(deep.transform, NativeBridge.GetChildrenRecursion(root.transform, "X"));
        // The starting transform itself is never a match.
        Assert.Null(NativeBridge.GetChildrenRecursion(root.transform, "root"));

        // Given the MainCamera tag, presumably for the screen ray below.
        Go("Camera", null, typeof(Camera)).tag = "MainCamera";
        GameObject near = Go("near", null, typeof(BoxCollider)), far = Go("far", null, typeof(BoxCollider));
        near.transform.position = new Vector3(0f, 0f, 5f);
        near.layer = 9;
        far.transform.position = new Vector3(0f, 0f, 10f);
        far.layer = 8;
        Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        // The argument 8 works as a layer number, not a mask: the nearer box on layer 9 is passed
        // over, and the far one on layer 8 is hit.
        Assert.Same(far, NativeBridge.ScreenRayCast(centre, 8));
        Assert.Null(NativeBridge.ScreenRayCast(centre, 3));

        // A null animator gives -1 for the normalized time and 0 for the hash instead of throwing.
        Assert.Equal(-1f, NativeBridge.GetAnimatCurrentStateNormalizedTiem(null));
        Assert.Equal(0, NativeBridge.GetAnimatCurrentStateInfoHash(null));
        Animator ani = new GameObject("ani").AddComponent<Animator>();
        ani.Play("Idle");
        // Five frames of 0.1 s, so Idle has played for 0.5 s.
        for (int i = 0; i < 5; i++)
            Engine.Frame(0.1f);
        Assert.Equal(Animator.StringToHash("Idle"), NativeBridge.GetAnimatCurrentStateInfoHash(ani));
        Assert.InRange(NativeBridge.GetAnimatCurrentStateNormalizedTiem(ani), 0.45f, 0.55f);

        Assert.Equal(typeof(Animator), NativeBridge.GetUnityType("Animator"));
        Assert.Null(NativeBridge.GetUnityType("NoSuchType"));

        // Builds the path UIRoot/MessageCanvas/Templates, where AddNewTemplate places new
        // templates.
        GameObject templates = Go("Templates", Go("MessageCanvas", new GameObject("UIRoot")));
        GameObject made = NativeBridge.AddNewTemplate("Dialog", "Ok");
        // The template is inactive, yet FindAllUITemplate still finds it.
        made.SetActive(false);
        Assert.Same(templates.transform, made.transform.parent);
        Assert.Equal("Ok", Assert.Single(NativeBridge.FindAllUITemplate()).subType);
        using LuaState lua = new LuaState();
        LuaBinder.Bind(lua);
        lua.DoString("local t = NativeBridge.FindAllUITemplate() print('ui', t.Count, t:get_Item(0), NativeBridge.GetUGUIType('Text'), NativeBridge.GetUGUIType('NoSuchType'))");
        // print separates its values with tabs, and an unknown UGUI type name gives nil.
        Assert.Contains("ui\t1\tDialog (UITemplateFlag)\tUnityEngine.UI.Text\tnil", host.Log);
    }

    // CanRecognize after and before Start; drag phases in z; swipe by the 0.8/0.2 thresholds; pinch updates only.
    [Fact]
    public void GesturesReachTheHandlers()
    {
        using TestHost host = new TestHost();
        GestureManager gm = new GameObject("FingerGestures").AddComponent<GestureManager>();
        var drags = new List<Vector3>();
        var slides = new List<int>();
        var pinches = new List<float>();
        gm.DragHandler += drags.Add;
        gm.SlideHandler += slides.Add;
        gm.PinchHandler += pinches.Add;
        // A frame runs before CanRecognize is set, so the first drag reaches no handler.
        host.Frames(1);
        FingerGestures.SimulateDrag(Vector2.zero, new Vector2(100f, 0f), 2);
        Assert.Empty(drags);

        gm.CanRecognize = true;
        FingerGestures.SimulateDrag(Vector2.zero, new Vector2(100f, 0f), 2);
        // z carries the phase. A two-step drag gives 1 at the start, 2 for each step and 3 at the
        // end.
        Assert.Equal(new[] { 1f, 2f, 2f, 3f }, drags.ConvertAll(d => d.z));
        slides.Clear();
        // Five swipes as (x, y) pairs. (100, 10) normalizes to about (0.995, 0.0995): x is over
        // 0.8 and y under 0.2, so it gives 1. Left, up and down give 2, 3 and 4. (100, 100)
        // normalizes to about 0.707 on both axes, below 0.8, so it gives 0.
        float[] xy = { 100, 10, -100, 0, 10, 100, 0, -100, 100, 100 };
        for (int i = 0; i < xy.Length; i += 2)
            FingerGestures.SimulateSwipe(Vector2.zero, new Vector2(xy[i], xy[i + 1]));
        Assert.Equal(new[] { 1, 2, 3, 4, 0 }, slides);
        FingerGestures.SimulatePinch(100f, 160f, 3);
        // A pinch from 100 to 160 in three steps reports only the updates, 20 each.
        Assert.Equal(new[] { 20f, 20f, 20f }, pinches);

        // Here CanRecognize is set before the component's first frame, and FingerGestures must
        // still end up enabled.
        GestureManager early = new GameObject("early").AddComponent<GestureManager>();
        early.CanRecognize = true;
        host.Frames(1);
        Assert.True(early.GetComponent<FingerGestures>().enabled);
    }

    // From Lua: the location service's fix once it runs; timing out or refused gives false.
    [Fact]
    public void GpsLocation()
    {
        using TestHost host = new TestHost();
        using LuaState lua = new LuaState();
        LuaBinder.Bind(lua);
        DelegateFactory.Init();
        new GameObject("Loaction").AddComponent<GPSLocationManager>();
        lua.DoString(@"function locate() local gps = UnityEngine.GameObject.Find('Loaction'):GetComponent('GPSLocationManager')
            gps:StartGetLocation(function(ok) print('gps ' .. tostring(ok) .. ' ' .. gps.Latitude) end) end");
        // Input.location is static, so these settings reach the component.
        Input.location.lastData = new LocationInfo { latitude = 1.5f };
        // With 1, the service runs after one frame. With -1, it never does, which tests the
        // timeout. With 0, the user refuses, since isEnabledByUser is false.
        foreach (int frames in new[] { 1, -1, 0 })
        {
            Input.location.framesToRun = frames;
            Input.location.isEnabledByUser = frames != 0;
            // Only log text written after this point counts for this run.
            int from = host.Log.Length;
            lua.GetFunction("locate").Call();
            Assert.True(host.RunUntil(() => host.Log.IndexOf("gps ", from) >= 0, 400));
            Assert.Contains(frames > 0 ? "gps true 1.5" : "gps false", host.Log.Substring(from));
            // Each outcome, success, timeout or refusal, leaves the service stopped.
            Assert.Equal(LocationServiceStatus.Stopped, Input.location.status);
        }
        // Restores the static defaults so later tests see an enabled service that starts.
        Input.location.isEnabledByUser = true;
        Input.location.framesToRun = 1;
    }

    // From Lua: background sound and effects by name; a one-time effect loses its source once played.
    [Fact]
    public void SoundsByName()
    {
        using TestHost host = new TestHost();
        Resources.RootFolder = Path.Combine(host.Root, "Resources");
        Directory.CreateDirectory(Resources.RootFolder);
        // An empty file is enough for the background sound, which is checked only for playing and
        // looping.
        File.WriteAllBytes(Path.Combine(Resources.RootFolder, "bgm.mp3"), new byte[0]);
        // A WAV header of one second: 16-bit mono at 8000 Hz, 16000 data bytes.
        byte[] wav = new byte[44];
        Encoding.ASCII.GetBytes("RIFF....WAVEfmt ").CopyTo(wav, 0);
        // Ints written from byte 16, little-endian as BitConverter gives on usual hosts: format
        // chunk size 16, then 0x10001 as format 1 and one channel, 8000 Hz, 16000 bytes per
        // second, then 0x100002 as block align 2 and 16 bits.
        new[] { 16, 0x10001, 8000, 16000, 0x100002 }.SelectMany(BitConverter.GetBytes).ToArray().CopyTo(wav, 16);
        Encoding.ASCII.GetBytes("data").CopyTo(wav, 36);
        // 16000 data bytes at 16000 bytes per second make the one second.
        BitConverter.GetBytes(16000).CopyTo(wav, 40);
        File.WriteAllBytes(Path.Combine(Resources.RootFolder, "click.wav"), wav);
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        using LuaState lua = new LuaState();
        LuaBinder.Bind(lua);
        lua.DoString(@"s = UnityEngine.GameObject.Find('SoundManager'):GetComponent('SoundManager')
            s:PlayBacksound('bgm', true) s:PlayEffectsound('click', false) s:PlayEffectsound('missing', false)");
        Assert.True(sound.backsoundSource.isPlaying && sound.backsoundSource.loop);
        // Index 1 is the effect's source, added after the background source.
        AudioSource click = sound.GetComponents<AudioSource>()[1];
        lua.DoString("s:PauseEffectSound('click')");
        Assert.False(click.isPlaying);
        lua.DoString("s:DestroyEffectSound('click')");
        host.Frames(1);
        // Destroying the effect removes its AudioSource within one frame.
        Assert.Single(sound.GetComponents<AudioSource>());

        // With true, the effect is one-time: its source is there after 10 frames and gone after
        // the clip ends.
        lua.DoString("s:PlayEffectsound('click', true)");
        host.Frames(10);
        Assert.Equal(2, sound.GetComponents<AudioSource>().Length);
        host.Frames(30);
        Assert.Single(sound.GetComponents<AudioSource>());
        Assert.Contains("audio clip not found: missing", host.Log);
    }

    // The middle row is chosen; one row turns per item height of drag; choose, read and edit rows from Lua.
    [Fact]
    public void PickerWheel()
    {
        using TestHost host = new TestHost();
        // The object is inactive while the rows and the component are added, so SelectorContent
        // sees all five rows and its settings when it is enabled.
        GameObject content = Go("content", null, typeof(RectTransform));
        content.SetActive(false);
        foreach (string s in new[] { "a", "b", "c", "d", "e" })
            Go(s, content).AddComponent<Text>().text = s;
        SelectorContent picker = content.AddComponent<SelectorContent>();
        picker.itemHeight = 40;
        picker.chooseColor = Color.red;
        content.SetActive(true);
        // The middle of five rows, index 2, is chosen at start.
        Assert.Equal("c", picker.GetChooseText());

        picker.OnBeginDrag(At(0f));
        // A 30-unit move is below itemHeight 40, so the choice stays at index 2.
        picker.OnDrag(At(30f));
        Assert.Equal(2, picker.GetChooseIndex());
        // 45 units passes one item height, so the choice moves one row, to "d".
        picker.OnDrag(At(45f));
        Assert.Equal("d", picker.GetChooseText());
        picker.OnEndDrag(At(-40f));
        Assert.Equal("c", picker.GetChooseText());
        // The chosen row takes chooseColor, and the other rows are cleared.
        Assert.Equal(Color.red, content.transform.GetChild(2).GetComponent<Text>().color);
        Assert.Equal(Color.clear, content.transform.GetChild(3).GetComponent<Text>().color);

        using LuaState lua = new LuaState();
        LuaBinder.Bind(lua);
        // After SetRowData('z', 0), the rows are z, b, c, d, e. AddRowData adds f at index 5,
        // choosing 4 picks e, and RemoveRowData(1) drops b, giving z, c, d, e, f. The choice moves
        // with the removal and stays on e, now at index 3.
        lua.DoString(@"function pick(p) P = p p:SetChooseItemIndexFromDataList(4) local i = p:GetChooseIndex()
            p:SetChooseItemIndexFromDataList(0) p:SetRowData('z', 0) print('picked', i, p:GetChooseText())
            p:AddRowData('f') p:SetChooseItemIndexFromDataList(4) p:RemoveRowData(1) end");
        lua.GetFunction("pick").Call(picker);
        Assert.Contains("picked\t4\tz", host.Log);
        Assert.Equal("e", picker.GetChooseText());
        Assert.Equal(new[] { "z", "c", "d", "e", "f" }, picker.dataList);
        // The Lua global P set by pick still refers to the picker.
        lua.DoString("P:ClearData()");
        Assert.Equal(0, picker.GetRowCount());
        picker.OnDrag(At(-80f));
        Assert.Equal("d", content.transform.GetChild(2).GetComponent<Text>().text);
    }

    // The underline is as wide as the text, a button is added, a click opens the URL.
    [Fact]
    public void LinkTextOpensItsUrl()
    {
        using TestHost host = new TestHost();
        Text text = new GameObject("label").AddComponent<Text>();
        text.text = "hello world";
        text.gameObject.AddComponent<LinkText>().linkURL = "http://127.0.0.1/page";
        host.Frames(1);
        // The underline holds one underscore for each of the 11 characters in "hello world".
        Assert.Equal(new string('_', 11), text.transform.Find("Underline").GetComponent<Text>().text);
        // The Button was added by LinkText.
        text.GetComponent<Button>().OnPointerClick(new PointerEventData(null));
        Assert.Contains("Application.OpenURL: http://127.0.0.1/page", host.Log);

        // A copy's button has its own listeners, and a removed link no longer opens its URL.
        UnityEngine.Object.Instantiate(text.gameObject).GetComponent<LinkText>().linkURL = "http://127.0.0.1/copy";
        NativeBridge.RemoveTextLink(text);
        NativeBridge.AddTextLink(text, "http://127.0.0.1/new");
        host.Frames(1);
        text.GetComponent<Button>().OnPointerClick(new PointerEventData(null));
        Assert.Contains("Application.OpenURL: http://127.0.0.1/new", host.Log);
        Assert.DoesNotContain("/copy", host.Log);
        // /page was opened once, by the first click only, so RemoveTextLink took its listener
        // away.
        Assert.Single(host.Log.Split('\n'), line => line.Contains("/page"));
    }

    // Delayed show (and NativeBridge's delay helpers), particle replay, scaling.
    [Fact]
    public void DelaysAndParticles()
    {
        using TestHost host = new TestHost();
        GameObject model = new GameObject("model"), part = Go("part", model);
        // A half-second delay on a child object, applied when it starts.
        Delay delay = part.AddComponent<Delay>();
        delay.delayTime = 0.5f;
        delay.delayOnStart = true;
        // The second pass, after a disable and re-enable, shows that the delay starts over each
        // time the object is enabled.
        for (int i = 0; i < 2; i++)
        {
            host.Frames(1);
            Assert.False(part.activeSelf);
            host.Frames(16);
            Assert.True(part.activeSelf);
            part.SetActive(false);
            part.SetActive(true);
        }
        // GetModelDelay finds the Delay on a child of the model it is given.
        Assert.Equal(0.5f, NativeBridge.GetModelDelay(model));
        NativeBridge.SwitchModelDelay(model, false);
        // Switching off clears both the component's enabled state and delayOnStart.
        Assert.False(delay.enabled || delay.delayOnStart);

        ParticleSystem ps = Go("fx", model, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        ParticleSystem.MainModule main = ps.main;
        main.loop = false;
        main.duration = 0.5f;
        main.startLifetime = 0.5f;
        ps.Play();
        ParticleRePlay replay = model.AddComponent<ParticleRePlay>();
        // rpTime is private, so it is set by reflection to replay every 1.5 s.
        typeof(ParticleRePlay).GetField("rpTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(replay, 1.5f);
        // The 0.5-second, non-looping effect has stopped after 40 frames and is playing again
        // after 10 more, when the replay time comes.
        host.Frames(40);
        Assert.False(ps.isPlaying);
        host.Frames(10);
        Assert.True(ps.isPlaying);

        ps.startSize = 2f;
        ParticleSystem.VelocityOverLifetimeModule velocity = ps.velocityOverLifetime;
        velocity.enabled = true;
        velocity.x = new ParticleSystem.MinMaxCurve(1f, 3f);
        Light light = model.AddComponent<Light>();
        ScaleEffectParticle scale = model.AddComponent<ScaleEffectParticle>();
        scale.fScale = 1.5f;
        host.Frames(1);
        // Scale 1.5 applies to the values at the time: startSize 2 becomes 3, the shape radius
        // becomes 1.5, the velocity maximum 3 becomes 4.5 and the light range becomes 15.
        Assert.Equal(new[] { 3f, 1.5f, 4.5f, 15f }, new[] { ps.startSize, ps.shape.radius, ps.velocityOverLifetime.x.constantMax, light.range });
        scale.fScale = 1f;
        host.Frames(1);
        // Going back to 1 restores 2 and 10: the scaling is done from the original values, so 1.5
        // is not applied again.
        Assert.Equal(new[] { 2f, 10f }, new[] { ps.startSize, light.range });
    }

    // Set up from Lua, drags move the page within bounds on enabled axes; a long pull down is a drop-down.
    [Fact]
    public void FullPageDragFollowsDrags()
    {
        using TestHost host = new TestHost();
        FullPageDrag drag = new GameObject("pages").AddComponent<FullPageDrag>();
        drag.MainPageRect = (RectTransform)Go("main", null, typeof(RectTransform)).transform;
        drag.DetailPageRect = (RectTransform)Go("detail", null, typeof(RectTransform)).transform;
        drag.DetailPageRect.anchoredPosition = drag.MainPageRect.anchoredPosition = Vector2.zero;
        using LuaState lua = new LuaState();
        LuaBinder.Bind(lua);
        // The page moves between -100 and 100. The detail page gets the height of 800 passed to
        // SetMainPageMaxHeight.
        lua.DoString(@"d = UnityEngine.GameObject.Find('pages'):GetComponent('FullPageDrag')
            d.MinSceen = -100 d.MaxSceen = 100 d:SetMainPageMaxHeight(20, 800) d:SetDetailPageMaxHeight()");
        Assert.Equal(800f, drag.DetailPageRect.rect.height);

        drag.OnBeginDrag(At(500f));
        // A pull of 150 downward is clamped at the lower bound, -100.
        drag.OnDrag(At(350f, -150f));
        Assert.Equal(new Vector2(0f, -100f), drag.MainPageRect.anchoredPosition);
        // Delta keeps the raw -150 while the position is clamped, and the long pull counts as a
        // drop-down. The axes are switched so the next drag moves the detail page.
        lua.DoString("print('drag ' .. d.Delta.y .. ' ' .. tostring(d:isDropdown())) d.IsFullScroll = false d.IsDetailScroll = true");
        Assert.Contains("drag -150.0 true", host.Log);

        drag.OnBeginDrag(At(0f));
        // A 40-unit upward drag moves the detail page and is not a drop-down.
        drag.OnDrag(At(40f, 40f));
        Assert.Equal(new Vector2(0f, 40f), drag.DetailPageRect.anchoredPosition);
        lua.DoString("print('dropdown ' .. tostring(d:isDropdown()))");
        Assert.Contains("dropdown false", host.Log);
    }

    /// <summary>
    /// A condition whose result the test sets directly through On.
    /// </summary>
    private sealed class Flag : BehaviorTreeCondition
    {
        public bool On;

        public override bool ExternalCondition(object rInput) => On;
    }

    /// <summary>
    /// Ticks counts ticks, and Left counts transitions, which the selector calls when it leaves
    /// this node. Once Done is set, it returns Finish.
    /// </summary>
    private sealed class Leaf : BehaviorTreeNode
    {
        public int Ticks, Left;
        public bool Done;

        public Leaf(BehaviorTreeCondition c) : base(null, c) { }

        protected override NodeRunningStatus TickInternal(object rInput, object rOutput)
        {
            Ticks++;
            return Done ? NodeRunningStatus.Finish : NodeRunningStatus.Executing;
        }

        protected override void TransitionInternal(object rInput)
        {
            Left++;
        }
    }

    // The running branch keeps running while it passes; once it finishes, or fails, priority picks again.
    [Fact]
    public void NonePrioritySelectorKeepsTheRunningBranch()
    {
        // first's condition works out to a, since NOT false is true. second's works out to b,
        // since true XOR true is false.
        Flag a = new Flag(), b = new Flag { On = true };
        Leaf first = new Leaf(new ConditionAnd(a, new ConditionNot(new ConditionFalse())));
        Leaf second = new Leaf(new ConditionOr(b, new ConditionXor(new ConditionTrue(), new ConditionTrue())));
        NonePrioritySelectorNode root = new NonePrioritySelectorNode(null);
        root.AddChild(first).AddChild(second);

        // a is off and b on, so the second branch is chosen and ticked.
        Assert.True(root.Evaluate(null));
        root.Tick(null, null);
        // a now passes too, but the running second branch is kept: first 0 ticks, second 2.
        a.On = true;
        Assert.True(root.Evaluate(null));
        Assert.Equal(NodeRunningStatus.Executing, root.Tick(null, null));
        Assert.Equal(new[] { 0, 2 }, new[] { first.Ticks, second.Ticks });

        // Once second finishes, the next evaluation picks by priority again and chooses first:
        // first 1 tick, second 3.
        second.Done = true;
        Assert.True(root.Evaluate(null));
        Assert.Equal(NodeRunningStatus.Finish, root.Tick(null, null));
        Assert.True(root.Evaluate(null));
        root.Tick(null, null);
        Assert.Equal(new[] { 1, 3 }, new[] { first.Ticks, second.Ticks });

        // When a fails, first is left (one transition) and second runs again. With both flags off,
        // no branch passes and Evaluate returns false.
        a.On = false;
        Assert.True(root.Evaluate(null));
        root.Tick(null, null);
        Assert.Equal(new[] { 1, 4 }, new[] { first.Left, second.Ticks });
        b.On = false;
        Assert.False(root.Evaluate(null));
    }
}
