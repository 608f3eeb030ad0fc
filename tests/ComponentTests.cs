/*
 * Exercises game components by building small scene objects and advancing a simulated engine with
 * EngineLoop.Run (seconds), Step (one frame, optionally with input inside it) and Frames (several
 * frames). TestEnv.Boot or TestEnv.Fresh resets shared state first. The constructor subscribes
 * Record to Unity's log event and Dispose removes it, so every test's log messages are collected
 * into logs, and Errors filters them for error assertions. Several tests read
 * GameData.GetChangedObject, a per-panel record of child states, to check what a component
 * persisted and, for tweens, what a fresh panel restores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ComponentTests : IDisposable
{
    /// <summary>
    /// One entry per log message: its type, its text, and the names of the scene's root objects
    /// when it was logged, so a test can check what existed at that moment.
    /// </summary>
    readonly List<string> logs = new List<string>();
    public ComponentTests() => Application.logMessageReceived += Record;
    public void Dispose() => Application.logMessageReceived -= Record;
    /// <summary>
    /// The root-object snapshot is what the asset bundle test uses to prove capsule(Clone) did not
    /// exist yet when its dependency message was logged.
    /// </summary>
    void Record(string c, string s, LogType t) => logs.Add(t + ": " + c + " | " + string.Join(",", EngineLoop.RootObjects.Select(o => o.name)));
    /// <summary>
    /// Entries begin with the LogType name, so these prefixes select LogType.Error and
    /// LogType.Exception entries.
    /// </summary>
    IEnumerable<string> Errors => logs.Where(l => l.StartsWith("Error") || l.StartsWith("Exception"));

    /// <summary>
    /// Builds a panel under the Message layer root with an inactive "tip" child plus one empty
    /// child per name. The object stays inactive until the controller's fields are set, so its
    /// Awake and OnEnable see the configured values when SetActive(true) runs.
    /// </summary>
    static ProjBasePanelCtrl NewPanel(string name, params string[] children)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        go.transform.SetParent(Singleton<PanelManager>.Instance.GetUiRoot(PanelLayer.Message), false);
        var tip = new GameObject("tip");
        tip.transform.SetParent(go.transform, false);
        tip.SetActive(false);
        foreach (var c in children) new GameObject(c).transform.SetParent(go.transform, false);
        var ctrl = go.AddComponent<ProjBasePanelCtrl>();
        ctrl.isOpenByDefault = true;
        ctrl.hasFadeMask = false;
        ctrl.isInterceptOuter = false;
        go.SetActive(true);
        return ctrl;
    }

    /// <summary>
    /// Reads the tip's own active flag, not activeInHierarchy, so a hidden parent does not affect
    /// the result.
    /// </summary>
    static bool TipShown(Component panel) => panel.transform.Find("tip").gameObject.activeSelf;

    /// <summary>
    /// Writes an instance field by name through reflection, public or not, for fields the tests
    /// cannot assign directly.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    /// <summary>
    /// Makes a panel named after the argument with an "fx" child that carries an AudioSource and an
    /// AnimObjCtrl configured with the two flags, and returns that child.
    /// </summary>
    static GameObject Effect(string panel, bool playOnce, bool destroyOnComplete)
    {
        var fx = NewPanel(panel, "fx").transform.Find("fx").gameObject;
        fx.AddComponent<AudioSource>();
        var ctrl = fx.AddComponent<AnimObjCtrl>();
        ctrl.isPlayOnce = playOnce;
        ctrl.DestroyOnComplete = destroyOnComplete;
        return fx;
    }

    [Fact]
    public void Effect_WaitsForLongestOfClipAndParticle_KeepsTipsThenRecordsAndRemovesPlayers()
    {
        TestEnv.Boot();
        var fx = Effect("FxPanel", true, false);
        fx.AddComponent<Animation>().clip = new AnimationClip { length = 1f };
        var sparks = new GameObject("sparks");
        sparks.transform.SetParent(fx.transform, false);
        sparks.AddComponent<ParticleSystem>().startLifetime = new ParticleSystem.MinMaxCurve(0.5f, 2f);
        var panel = fx.transform.parent;
        var nav = TestEnv.Panel<NavPanelCtrl>();
        Assert.False(TipShown(panel) || TipShown(nav));

        EngineLoop.Run(2.05f);
        Assert.True(TipShown(panel) && TipShown(nav));
        Assert.Null(GameData.GetChangedObject("FxPanel"));
        Assert.True(fx.GetComponent<Animation>() && fx.GetComponent<AudioSource>());

        EngineLoop.Run(0.1f);
        Assert.Equal("1", GameData.GetChangedObject("FxPanel")["fx"]);
        Assert.False(TipShown(panel) || TipShown(nav));
        Assert.False(fx.GetComponent<Animation>() || fx.GetComponent<AudioSource>());
        Assert.True(fx && fx.GetComponent<AnimObjCtrl>());
    }

    [Fact]
    public void Effect_ClipNamedAfterObject_DestroyOnCompleteRemovesObjectAfterIt()
    {
        TestEnv.Boot();
        var fx = Effect("FxPanel2", false, true);
        // The clip is found through the clips array by the object's name "fx" rather than through
        // the clip property, and lasts 3 s.
        fx.AddComponent<Animation>().clips = new[] { new AnimationClip { name = "fx", length = 3f } };

        // At exactly 3 s the object still exists and the navigation tip is shown. By 3.2 s
        // DestroyOnComplete has removed it, and "1" is recorded even though isPlayOnce is false.
        EngineLoop.Run(3f);
        Assert.True(fx);
        Assert.True(TipShown(TestEnv.Panel<NavPanelCtrl>()));
        EngineLoop.Run(0.2f);
        Assert.False(fx);
        Assert.Equal("1", GameData.GetChangedObject("FxPanel2")["fx"]);
        Assert.False(TipShown(TestEnv.Panel<NavPanelCtrl>()));
    }

    [Fact]
    public void Effect_WithNeitherFlag_ReleasesTheTipsAfterItsClip_RecordsNothing()
    {
        TestEnv.Boot();
        var fx = Effect("FxPanel3", false, false);
        fx.AddComponent<Animation>().clip = new AnimationClip { length = 1f };
        var nav = TestEnv.Panel<NavPanelCtrl>();
        // With both flags false, the tips come back when the 1 s clip starts and are hidden again
        // by 1.15 s. The Animation stays and nothing is recorded for the panel.
        EngineLoop.Run(1.05f);
        Assert.True(TipShown(fx.transform.parent) && TipShown(nav));
        EngineLoop.Run(0.1f);
        Assert.False(TipShown(fx.transform.parent) || TipShown(nav));
        Assert.True(fx.GetComponent<Animation>() && GameData.GetChangedObject("FxPanel3") == null);
    }

    [Fact]
    public void Tweens_MoveTurnScaleOverTime_RecordEndState_RestoredOnFreshPanel()
    {
        TestEnv.Boot();
        var names = new[] { "mover", "turner", "grower" };
        var panel = NewPanel("TweenPanel", names);
        var tw = Singleton<TransformTweener>.Instance;
        tw.MoveBy(panel, "mover;100,50;1");
        tw.Rotate(panel, "turner;0,0,90;1");
        tw.Scale(panel, "grower;1,2;1");
        Transform T(ProjBasePanelCtrl p, string n) => p.transform.Find(n);

        // Halfway through the 1 s tweens, each value lies strictly between its start and end.
        // Nothing is recorded until the tweens finish.
        EngineLoop.Run(0.5f);
        Assert.InRange(T(panel, "mover").localPosition.x, 1f, 99f);
        Assert.InRange(T(panel, "turner").eulerAngles.z, 1f, 89f);
        Assert.InRange(T(panel, "grower").localScale.x, 1.01f, 1.99f);
        Assert.Null(GameData.GetChangedObject("TweenPanel"));

        // At 1.1 s the tweens have finished. Each child's record is checked only by its prefix,
        // because the tween data that follows it is not compared here.
        EngineLoop.Run(0.6f);
        void AssertEnd(ProjBasePanelCtrl p)
        {
            Assert.Equal(new Vector3(100, 50, 0), T(p, "mover").localPosition);
            Assert.Equal(90f, T(p, "turner").eulerAngles.z, 2);
            Assert.Equal(new Vector3(2, 3, 1), T(p, "grower").localScale);
        }
        AssertEnd(panel);
        Assert.All(names, n => Assert.StartsWith("5+", GameData.GetChangedObject("TweenPanel")[n]));

        // Destroying the panel and stepping lets the destruction complete. After the restart, a
        // new panel with the same name and children gets the recorded end states back from
        // RestoreChangedObjects.
        Object.Destroy(panel.gameObject);
        EngineLoop.Step();
        TestEnv.Restart();
        var copy = NewPanel("TweenPanel", names);
        copy.RestoreChangedObjects();
        AssertEnd(copy);
    }

    [Fact]
    public void Tweens_ZeroTimeTakesOneSecond_RepeatedMoveAddsUp()
    {
        TestEnv.Boot();
        var panel = NewPanel("TweenPanel2", "door");
        var door = panel.transform.Find("door");
        // A time of 0 is treated as 1 s: at 0.8 s the door is partway, and by 1.1 s it is at 10.
        Singleton<TransformTweener>.Instance.MoveBy(panel, "door;10,0;0");
        EngineLoop.Run(0.8f);
        Assert.InRange(door.localPosition.x, 1f, 9.9f);
        EngineLoop.Run(0.3f);
        Assert.Equal(10f, door.localPosition.x);
        // Under a decimal-comma culture, "0.2" must still parse as 0.2 s, so within 0.3 s the
        // second move finishes. It adds to the current 10, ending at 20 rather than resetting to
        // 10.
        TestEnv.InDecimalCommaLocale(() => Singleton<TransformTweener>.Instance.MoveBy(panel, "door;10,0;0.2"));
        EngineLoop.Run(0.3f);
        Assert.Equal(20f, door.localPosition.x);
    }

    [Fact]
    public void ErrorConsole_ErrorOpensWindowListingIt_ClearEmpties_CloseHides()
    {
        // One LogError makes the ErrorListener draw its window with the message in a text area.
        // Clear empties the text but keeps the window, and Close hides it within two frames.
        TestEnv.Fresh();
        new GameObject("Console").AddComponent<ErrorListener>();
        EngineLoop.Step();
        Debug.LogError("boom");
        EngineLoop.Step();
        Assert.Contains("Window: Console", GUI.Drawn);
        Assert.Contains(GUI.Drawn, l => l.StartsWith("TextArea: boom"));

        GUI.Press("Clear");
        EngineLoop.Step();
        Assert.Contains("Window: Console", GUI.Drawn);
        Assert.DoesNotContain(GUI.Drawn, l => l.StartsWith("TextArea"));

        GUI.Press("Close");
        EngineLoop.Frames(2);
        Assert.DoesNotContain("Window: Console", GUI.Drawn);
    }

    class Thrower : MonoBehaviour
    {
        /// <summary>
        /// Throws from Start so that the engine reports a script exception instead of a
        /// Debug.LogError call.
        /// </summary>
        void Start() => throw new InvalidOperationException("bad start");
    }

    [Fact]
    public void ErrorConsole_LogAndWarningOpenNothing_ScriptExceptionOpensIt()
    {
        TestEnv.Fresh();
        new GameObject("Console").AddComponent<ErrorListener>();
        Debug.Log("info");
        Debug.LogWarning("careful");
        EngineLoop.Frames(2);
        Assert.DoesNotContain("Window: Console", GUI.Drawn);

        new GameObject("Broken").AddComponent<Thrower>();
        EngineLoop.Frames(2);
        Assert.Contains("Window: Console", GUI.Drawn);
        Assert.Contains(GUI.Drawn, l => l.StartsWith("TextArea: ") && l.Contains("bad start"));
    }

    [Fact]
    public void FpsLabel_ShowsFramesPerSecond()
    {
        TestEnv.Fresh();
        new GameObject("Fps").AddComponent<FPSShowSet>();
        // After 1.2 s exactly one "Label: FPS:" line is drawn. Substring(11) skips those 11
        // characters, and the number must match 1 / FrameSeconds to the nearest integer.
        EngineLoop.Run(1.2f);
        string label = Assert.Single(GUI.Drawn, l => l.StartsWith("Label: FPS:"));
        Assert.Equal(1f / EngineLoop.FrameSeconds, float.Parse(label.Substring(11), System.Globalization.CultureInfo.InvariantCulture), 0);
    }

    [Fact]
    public void ProgressImages_LastAboveCurrentShowsZero()
    {
        TestEnv.Fresh();
        var p = new GameObject("Progress").AddComponent<UIProcess>();
        p.m_ImgCur = new GameObject("cur").AddComponent<Image>();
        p.m_ImgLast = new GameObject("last").AddComponent<Image>();
        // SetFillAmounts(current, last) copies both values when last ≤ current (0.5, 0.3). When
        // last exceeds current (0.5, 0.8), the last image is set to 0.
        p.SetFillAmounts(0.5f, 0.3f);
        Assert.Equal((0.5f, 0.3f), (p.m_ImgCur.fillAmount, p.m_ImgLast.fillAmount));
        p.SetFillAmounts(0.5f, 0.8f);
        Assert.Equal((0.5f, 0f), (p.m_ImgCur.fillAmount, p.m_ImgLast.fillAmount));
    }

    [Fact]
    public void DisabledSlider_IgnoresDrag_TakesSetValue()
    {
        TestEnv.Fresh();
        var go = new GameObject("Slider", typeof(RectTransform));
        var sp = go.AddComponent<SliderProcess>();
        var slider = go.GetComponent<Slider>();
        // After one frame SliderProcess has made the slider non-interactable. SetValue still
        // applies 0.3, and a 50-pixel drag inside the next frame leaves it unchanged.
        EngineLoop.Step();
        Assert.False(slider.interactable);
        sp.SetValue(0.3f);
        EngineLoop.Step(() => PointerInput.Drag(go, new Vector2(50, 0)));
        Assert.Equal(0.3f, slider.value);
    }

    [Fact]
    public void EmptyGraphic_BuildsNoVertices()
    {
        TestEnv.Fresh();
        var empty = new GameObject("Empty", typeof(RectTransform)).AddComponent<EmptyGraphic>();
        var image = new GameObject("Image", typeof(RectTransform)).AddComponent<Image>();
        empty.color = image.color = Color.red;
        // After a frame's rebuild the EmptyGraphic emits no vertices, while a same-colored Image
        // emits its 4-vertex quad.
        EngineLoop.Step();
        Assert.Equal((0, 4), (empty.vertexCount, image.vertexCount));
    }

    /// <summary>
    /// Builds a SplashTexture with one entry per canSkip flag. The first entry uses bg_enter and
    /// the rest use bg_room, each fading in for 0.5 s, holding for 1 s and fading out for 0.5 s, so
    /// every entry takes 2 s.
    /// </summary>
    static SplashTexture Splash(string name, bool allowSkip, params bool[] canSkip)
    {
        var go = new GameObject(name, typeof(RectTransform));
        var splash = go.AddComponent<SplashTexture>();
        Set(splash, "m_AllowSkip", allowSkip);
        Set(splash, "m_SplashInfo", canSkip.Select((c, i) => new SplashTexture.SplashTexturInfo
        {
            m_Sprite = Resources.Load<Sprite>(i == 0 ? "Sprites/UI/bg_enter" : "Sprites/UI/bg_room"),
            m_FadeIn = 0.5f, m_Duration = 1f, m_FadeOut = 0.5f, m_CanSkip = c,
        }).ToArray());
        return splash;
    }

    static float Alpha(Component c) => c.GetComponent<Image>().canvasRenderer.GetAlpha();
    static string SpriteOf(Component c) => c.GetComponent<Image>().sprite.name;

    [Fact]
    public void Splash_EachSpriteFadesInStaysAndFadesOut()
    {
        TestEnv.Fresh();
        var s = Splash("Splash", false, false, false);
        EngineLoop.Step();
        s.StartSplash();
        Assert.True(s.IsPlaying);
        Assert.Equal(0f, Alpha(s));
        var seen = new List<string>();
        foreach (float t in new[] { 0.25f, 0.75f, 0.75f, 0.5f, 0.75f, 0.75f, 0.5f })
        {
            EngineLoop.Run(t);
            float a = Alpha(s);
            seen.Add(SpriteOf(s) + (a == 0f ? " 0" : a == 1f ? " 1" : " ~"));
        }
        Assert.Equal(new[] { "bg_enter ~", "bg_enter 1", "bg_enter ~", "bg_room ~", "bg_room 1", "bg_room ~", "bg_room 0" }, seen);
        Assert.False(s.IsPlaying);
    }

    [Fact]
    public void Splash_ClickSkipsOnlyWhereAllowed()
    {
        TestEnv.Fresh();
        // PerSprite forbids skipping overall but allows it on its second sprite. All allows
        // skipping overall but on neither sprite. Both are clicked during the first sprite's hold,
        // 1 s in.
        var perSprite = Splash("PerSprite", false, false, true);
        var all = Splash("All", true, false, false);
        EngineLoop.Step();
        perSprite.StartSplash();
        all.StartSplash();
        EngineLoop.Run(1f);
        EngineLoop.Step(() => { PointerInput.Click(perSprite.gameObject); PointerInput.Click(all.gameObject); });
        EngineLoop.Run(0.2f);
        // PerSprite ignores the click, so alpha stays 1, while All starts fading at once. This
        // shows the overall flag overrides the per-sprite flags.
        Assert.Equal(1f, Alpha(perSprite));
        Assert.True(Alpha(all) < 1f);

        // About 1.6 s later PerSprite holds bg_room, whose entry allows skipping. A click there
        // ends the splash within 0.6 s, just over one 0.5 s fade-out.
        EngineLoop.Run(1.6f);
        Assert.Equal(("bg_room", 1f), (SpriteOf(perSprite), Alpha(perSprite)));
        EngineLoop.Step(() => PointerInput.Click(perSprite.gameObject));
        EngineLoop.Run(0.6f);
        Assert.False(perSprite.IsPlaying);
    }

    /// <summary>
    /// Builds a cutscene with an inactive "Director" child whose PlayableDirector lasts 2 s.
    /// isOpening and boss are set before the controller's first frame.
    /// </summary>
    static TimelineController Cut(string name, bool opening, GameObject boss = null)
    {
        var go = new GameObject(name);
        var director = new GameObject("Director");
        director.transform.SetParent(go.transform, false);
        director.AddComponent<PlayableDirector>().duration = 2;
        director.SetActive(false);
        var tc = go.AddComponent<TimelineController>();
        tc.isOpening = opening;
        tc.boss = boss;
        return tc;
    }

    [Fact]
    public void Timeline_OpeningPlaysAtOnce_StopsTimeUntilDone_ThenGoes()
    {
        TestEnv.Fresh();
        var tc = Cut("Opening", true);
        EngineLoop.Step();
        Assert.Equal(0f, Time.timeScale);
        EngineLoop.Run(1.8f);
        Assert.True(tc && Time.timeScale == 0f);
        EngineLoop.Run(0.3f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(tc);
    }

    [Fact]
    public void Timeline_BossCutPlaysOnBossOn_BossAppearsAfter_LaterBossOnIsHarmless()
    {
        TestEnv.Fresh();
        var boss = new GameObject("Boss");
        boss.SetActive(false);
        var tc = Cut("BossCut", false, boss);
        EngineLoop.Frames(3);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(tc.GetComponentInChildren<PlayableDirector>(true).gameObject.activeSelf);

        EventCenter.Publish(GameEvent.BossOn);
        EngineLoop.Run(1.8f);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(boss.activeSelf);
        EngineLoop.Run(0.3f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(boss.activeSelf && !tc);

        EventCenter.Publish(GameEvent.BossOn);
        EngineLoop.Step();
        Assert.Empty(Errors);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TouchExt_DragTurnsTargetByMinusDx_DownUpHandlersCalled()
    {
        TestEnv.Fresh();
        var model = new GameObject("Model").transform;
        var pad = new GameObject("Pad", typeof(RectTransform));
        var touch = pad.AddComponent<TouchExt>();
        touch.target = model;
        var calls = new List<string>();
        touch.PointerDownHandler = _ => calls.Add("down");
        touch.PointerUpHandler = _ => calls.Add("up");
        // Dragging by (30,5) turns the target's y by −30°, read back as 330° because eulerAngles
        // lies in 0–360. The vertical component does not rotate it. One drag fires the down and up
        // handlers once each.
        EngineLoop.Step(() => PointerInput.Drag(pad, new Vector2(30, 5)));
        Assert.Equal(330f, model.eulerAngles.y, 2);
        Assert.Equal(new[] { "down", "up" }, calls);
        EngineLoop.Step(() => PointerInput.Down(pad));
        EngineLoop.Step(() => PointerInput.Up(pad));
        Assert.Equal(new[] { "down", "up", "down", "up" }, calls);
    }

    /// <summary>
    /// Instantiates a background prefab under root, so children are named like "bg_01(Clone)".
    /// </summary>
    static GameObject Bg(Transform root, string name) =>
        Object.Instantiate(Resources.Load<GameObject>("Prefabs/Scenes/Scene03/bg/" + name), root);

    /// <summary>
    /// Delivers OnTriggerEnter within a frame with a collider on a new "Player" object, as a player
    /// entering the box would.
    /// </summary>
    static void Trigger(GameObject box) =>
        EngineLoop.Step(() => box.SendMessage("OnTriggerEnter", new GameObject("Player").AddComponent<BoxCollider>()));

    static string[] Children(Transform t) => Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).name).ToArray();

    [Fact]
    public void TriggerBox_ShowsHidesRaisesAddsNext_RemovesPreviousAfterThreeSeconds()
    {
        TestEnv.Fresh();
        var root = new GameObject("bg").transform;
        var bg1 = Bg(root, "bg_01");
        var bg2 = Bg(root, "bg_02");
        var door = new GameObject("door");
        door.SetActive(false);
        var wall = new GameObject("wall");
        var junk = new GameObject("junk");
        var box = bg2.GetComponent<TriggerBox>();
        box.appearings = new[] { door };
        box.hidings = new[] { new HiddingGO { go = wall }, new HiddingGO { go = junk, isDetroy = true } };
        int raised = 0;
        box.OnBoxTrig.AddListener(() => raised++);
        EngineLoop.Step();

        Trigger(bg2);
        Assert.True(door.activeSelf && wall && !wall.activeSelf && !junk);
        Assert.Equal(1, raised);
        Assert.Equal(new[] { "bg_01(Clone)", "bg_02(Clone)", "bg_03(Clone)" }, Children(root));
        EngineLoop.Run(2.9f);
        Assert.True(bg1);
        EngineLoop.Run(0.2f);
        Assert.False(bg1);
    }

    [Fact]
    public void TriggerBox_FirstRemovesNothing_LastAddsNothing()
    {
        TestEnv.Fresh();
        var root = new GameObject("bg").transform;
        Bg(root, "bg_01");
        EngineLoop.Step();
        Trigger(root.Find("bg_01(Clone)").gameObject);
        EngineLoop.Run(3.5f);
        Assert.Equal(new[] { "bg_01(Clone)", "bg_02(Clone)" }, Children(root));
        Trigger(root.Find("bg_02(Clone)").gameObject);
        EngineLoop.Step();
        Trigger(root.Find("bg_03(Clone)").gameObject);
        Assert.Equal(new[] { "bg_01(Clone)", "bg_02(Clone)", "bg_03(Clone)" }, Children(root));
        EngineLoop.Run(3.5f);
        Assert.Equal(new[] { "bg_03(Clone)" }, Children(root));
        Assert.Empty(Errors);
    }

    [Fact]
    public void AssetBundles_InstantiatedDependenciesFirst_CubeSwappedAfterTwoSeconds()
    {
        // With the base path set to StreamingAssets, one frame instantiates cube, capsule and
        // plane in that order. The capsule's dependency message was logged before capsule(Clone)
        // existed among the root objects. Near 2 s the cube is swapped: one cube remains, now at
        // (1,1,1).
        TestEnv.Fresh();
        var loader = new GameObject("Loader").AddComponent<DiskAssetBundleLoader>();
        Set(loader, "mBasePath", Application.streamingAssetsPath + "/");
        EngineLoop.Step();
        string[] Clones() => EngineLoop.RootObjects.Select(o => o.name).Where(n => n.EndsWith("(Clone)")).ToArray();
        Assert.Equal(new[] { "cube(Clone)", "capsule(Clone)", "plane(Clone)" }, Clones());
        var dep = Assert.Single(logs, l => l.Contains("depencies of capsule: materials"));
        Assert.DoesNotContain("capsule(Clone)", dep);

        EngineLoop.Run(1.9f);
        Assert.DoesNotContain(EngineLoop.RootObjects, o => o.transform.position == new Vector3(1, 1, 1));
        EngineLoop.Run(0.2f);
        Assert.Empty(Errors);
        var cubes = EngineLoop.RootObjects.Where(o => o.name == "cube(Clone)").ToArray();
        Assert.Contains(cubes, c => c.transform.position == new Vector3(1, 1, 1));
        Assert.Single(cubes);
    }

    [Fact]
    public void Input_WhenEnabled_Fire1AndWPublishTheirEvents_OncePerPress()
    {
        // With input enabled, Fire1 and W each publish their event once. W is still published once
        // although three frames pass after its press.
        TestEnv.Fresh();
        var seen = new List<GameEvent>();
        EventCenter.Subscribe(GameEvent.KeyDown_Fire, () => seen.Add(GameEvent.KeyDown_Fire));
        EventCenter.Subscribe(GameEvent.KeyDown_W, () => seen.Add(GameEvent.KeyDown_W));
        Singleton<InputManager>.Instance.IsEnabled = true;
        Input.Press("Fire1");
        EngineLoop.Step();
        Input.Press("W");
        EngineLoop.Frames(3);
        Assert.Equal(new[] { GameEvent.KeyDown_Fire, GameEvent.KeyDown_W }, seen);
    }

    [Fact]
    public void Input_WhenNotEnabled_PublishesNothing()
    {
        TestEnv.Fresh();
        int published = 0;
        EventCenter.Subscribe(GameEvent.KeyDown_Fire, () => published++);
        EventCenter.Subscribe(GameEvent.KeyDown_W, () => published++);
        // Reading Instance creates the InputManager without enabling it, so pressed keys publish
        // nothing.
        _ = Singleton<InputManager>.Instance;
        EngineLoop.Step();
        Input.Press("Fire1");
        Input.Press("W");
        EngineLoop.Frames(2);
        Assert.Equal(0, published);
    }
}
