/*
 * Covers the framework services: scene and resource loading, audio, both event centers, per-frame
 * callback dispatch, UI panels and the panel stack. It also covers data tables, saved game data,
 * DES and MD5 helpers, the binary stream, the cloning utility, and math, extension and puzzle
 * helpers. The constructor resets the environment and loads GlobalVars into Main.GlobalVars before
 * every test, because xUnit makes a new instance per test. The static import of EngineLoop lets
 * tests call Step, Run, Frames and RootObjects directly. Logged captures log output for one action
 * only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineLoop;
using static Xunit.Assert;

public class FrameworkTests
{
    public FrameworkTests()
    {
        TestEnv.Fresh();
        Main.GlobalVars = Resources.Load<GlobalVarsSO>("GlobalVars");
    }

    /// <summary>
    /// Subscribes for the length of the action only; finally removes the callback even if the
    /// action throws.
    /// </summary>
    static List<string> Logged(Action act)
    {
        var log = new List<string>();
        Application.LogCallback cb = (c, s, t) => log.Add(t + ": " + c);
        Application.logMessageReceived += cb;
        try { act(); } finally { Application.logMessageReceived -= cb; }
        return log;
    }

    /// <summary>
    /// Initializes the engine manager and runs one frame before fetching the panel, so panels are
    /// created before they are looked up.
    /// </summary>
    static ProjBasePanelCtrl Ui(string name) { Singleton<EngineManager>.Instance.Init(); Step(); return Panel(name); }
    static ProjBasePanelCtrl Panel(string name) => Singleton<PanelManager>.Instance.GetPanelCtrl(name, PanelLayer.Message);
    static SceneLoader Scenes => Singleton<SceneLoader>.Instance;
    static string Active => SceneManager.GetActiveScene().name;
    static AudioManager Am => Singleton<AudioManager>.Instance;
    static AudioSource Bgm => TestEnv.Find("BGM").GetComponent<AudioSource>();
    /// <summary>
    /// Uses activeInHierarchy, so a child counts as hidden when its panel is hidden.
    /// </summary>
    static bool Shown(BasePanelCtrl p, string child) => p.FindChild<Transform>(child).gameObject.activeInHierarchy;
    static void Click(GameObject go) => Step(() => PointerInput.Click(go));
    static string Join<T>(IEnumerable<T> items) => string.Join(" ", items);

    [Fact]
    public void SceneLoader_ByName_FirstScene_ByIndex()
    {
        GameObject temp = new GameObject("temp"), kept = new GameObject("kept");
        GameObject.DontDestroyOnLoad(kept);
        var seen = new List<string>();
        Scenes.LoadSceneByName("Scene_02", () => seen.Add(Active)); Frames(3);
        True(temp == null && kept != null);
        Scenes.LoadFirstScene(); Frames(3);
        seen.Add(Active);
        Scenes.LoadSceneByIndex(1, () => seen.Add(Active)); Frames(3);
        temp = new GameObject("temp");
        Step(() => Scenes.LoadSceneByIndex(1, () => seen.Add(temp == null ? "reloaded" : "old"))); Frames(3);
        temp = new GameObject("temp");
        Step(() => Scenes.LoadSceneByName("Scene_02", () => seen.Add(temp == null ? "reloaded" : "old"))); Frames(3);
        Equal("Scene_02 Scene_01 Scene_02 reloaded reloaded", Join(seen));
    }

    [Fact]
    public void SceneLoader_Async_ProgressEventsThenCallback()
    {
        var progress = new List<float>(); string scene = null;
        EventCenter.Subscribe<float>(GameEvent.ProgressUpdated, progress.Add);
        Scenes.LoadSceneAsyncByName("Scene_02", () => scene = Active); Frames(8);
        True(scene == "Scene_02" && progress.Count >= 2 && progress.Last() > progress.First());
        Equal(progress.OrderBy(p => p), progress);
    }

    [Fact]
    public void ResourceLoader_Load_LoadAll_Instantiate_Unload()
    {
        // LoadResource returns the asset itself, which is not a scene object, while
        // InstantiateResource puts a copy at the scene root. A path with no asset yields null from
        // both.
        var rl = Singleton<ResourceLoader>.Instance;
        var prefab = rl.LoadResource<GameObject>("Prefabs/UI/Dialog");
        var copy = rl.InstantiateResource("Prefabs/UI/Dialog");
        True(RootObjects.Contains(copy) && !RootObjects.Contains(prefab));
        True(rl.LoadResource<GameObject>("Prefabs/UI/No") == null && rl.InstantiateResource("Prefabs/UI/No") == null);
        Equal("Close Popup btn_01 right wrong", Join(rl.LoadAllResources<AudioClip>("Audio/SE").Select(c => c.name)));
        // After UnloadAsset, loading the same path yields a different object instance.
        var clip = rl.LoadResource<AudioClip>("Audio/SE/Popup"); rl.UnloadAsset(clip);
        NotSame(clip, rl.LoadResource<AudioClip>("Audio/SE/Popup"));
        rl.DestroyResource(copy); Step();
        True(copy == null);
    }

    [Fact]
    public void ResourceLoader_AsyncLoad_PrefabComesInstantiated()
    {
        var rl = Singleton<ResourceLoader>.Instance;
        var got = new List<UnityEngine.Object>();
        // The prefab callback receives an instantiated scene copy. The request for a path with no
        // asset never calls back, so two results arrive, in request order, and the clip equals a
        // direct load.
        rl.LoadGameObjectAsync("Prefabs/UI/Dialog", got.Add);
        rl.StartAsyncLoad<AudioClip>("Audio/SE/No", got.Add);
        rl.StartAsyncLoad<AudioClip>("Audio/SE/Popup", got.Add); Frames(2);
        True(got.Count == 2 && RootObjects.Contains(got[0]) && got[1] == rl.LoadResource<AudioClip>("Audio/SE/Popup"));
    }

    [Fact]
    public void AudioManager_PlayBgm_FadesInAndBetweenTracks()
    {
        var seen = new List<string>();
        // Records the BGM clip and state after running t seconds: stopped, full (volume above
        // 0.85) or fading.
        void At(float t) { Run(t); seen.Add(Bgm.clip.name + (!Bgm.isPlaying ? " stopped" : Bgm.volume > 0.85f ? " full" : " fading")); }
        // The first track is fading in at 1 s and full at 2.5 s. After a switch, bgm_01 is still
        // fading out at 1 s, bgm_02 is fading in at 2.5 s and full at 4.5 s.
        Am.PlayBgm(Main.GlobalVars.Path_Audio_Music01); At(1f); At(1.5f);
        Am.PlayBgm(Main.GlobalVars.Path_Audio_Music02); At(1f); At(1.5f); At(2f);
        Equal("bgm_01 fading|bgm_01 full|bgm_01 fading|bgm_02 fading|bgm_02 full", string.Join("|", seen));
    }

    [Fact]
    public void AudioManager_PlaySe_OnIdleSources_Mute()
    {
        var got = new List<AudioSource>(); var names = new List<string>();
        void Se(string clip) { Am.PlaySe("Audio/SE/" + clip, s => { got.Add(s); names.Add(s.clip.name); }); Frames(2); }
        // Two overlapping effects get two AudioSources on the "SE" object. After 1 s both are
        // idle, so the next two reuse them in the same order and no third source is added.
        Se("Popup"); Se("Close");
        True(got.All(s => s.isPlaying && s.gameObject == TestEnv.Find("SE")) && got[0] != got[1]);
        // Muting sets BGM volume to 0, and an effect started while muted does not play. Unmuting
        // restores BGM volume to 0.9.
        Run(1f); Se("right"); Am.SetMute(true); Se("wrong");
        Equal("Popup Close right wrong", Join(names));
        True(got[2] == got[0] && got[3] == got[1] && TestEnv.Find("SE").GetComponents<AudioSource>().Length == 2);
        True(got[2].isPlaying && !got[3].isPlaying && Bgm.volume == 0f);
        Am.SetMute(false);
        Equal(0.9f, Bgm.volume, 3);
    }

    [Fact]
    public void EventCenter_WithAndWithoutArgument()
    {
        const GameEvent W = GameEvent.KeyDown_W, F = GameEvent.KeyDown_Fire;
        var got = new List<string>();
        UnityAction<int> a = i => got.Add("a" + i), b = i => got.Add("b" + i);
        UnityAction p = () => got.Add("p"), q = () => got.Add("q");
        void Fire(int n) { EventCenter.Publish(W, n); EventCenter.Publish(F); }
        EventCenter.Subscribe(W, a); EventCenter.Subscribe(W, b); EventCenter.Subscribe(F, p); EventCenter.Subscribe(F, q);
        // Fire(1) calls all four listeners. After removing a and p, Fire(2) gives "b2 q".
        // Unsubscribing with null removes every listener of that event, so Fire(3) adds nothing.
        // Clear drops the re-added a, so Fire(4) adds nothing either.
        Fire(1);
        EventCenter.Unsubscribe(W, a); EventCenter.Unsubscribe(F, p);
        Fire(2);
        EventCenter.Unsubscribe<int>(W, null); EventCenter.Unsubscribe(F, null);
        Fire(3);
        EventCenter.Subscribe(W, a); EventCenter.Clear();
        Fire(4);
        Equal("a1 b1 p q b2 q", Join(got));
    }

    [Fact]
    public void ObjectEventCenter_TablesPerInstance_PublishWithNoListenerLeft()
    {
        ObjectEventCenter one = new ObjectEventCenter(), other = new ObjectEventCenter();
        var got = new List<object>();
        UnityAction<object> second = o => got.Add("second");
        one.Subscribe(GameEvent.BossOn, got.Add); one.Subscribe(GameEvent.BossOn, second);
        // Each instance has its own table, so other's publish of 8 reaches nothing. Removing
        // got.Add with a new method-group delegate still matches, so 9 reaches only second.
        // Publishing 10 with no listener left and 11 after Clear adds nothing and must not throw.
        one.Publish(GameEvent.BossOn, 7); other.Publish(GameEvent.BossOn, 8);
        one.Unsubscribe(GameEvent.BossOn, got.Add); one.Publish(GameEvent.BossOn, 9);
        one.Unsubscribe(GameEvent.BossOn, second); one.Publish(GameEvent.BossOn, 10);
        one.Clear(); one.Publish(GameEvent.BossOn, 11);
        Equal("7 second second", Join(got));
    }

    [Fact]
    public void EcentCenterDemo_LogsOnPlayerDead_UnsubscribesOnDestroy()
    {
        var demo = new GameObject("demo", typeof(EcentCenterDemo));
        // The player type is resolved from the Game assembly by name, and its TakenKill message
        // leads to the demo's two log lines.
        var player = new GameObject("hero", Type.GetType("SomePlayer, Game"));
        var log = Logged(() => { Step(); player.SendMessage("TakenKill", 1); });
        Equal("Log: - Player Dead msg received - |Log: hero- Player Dead msg received - ", string.Join("|", log));
        GameObject.Destroy(demo);
        // Once the demo object is destroyed, the same kill logs nothing at all.
        Empty(Logged(() => { Step(); player.SendMessage("TakenKill", 1); }));
    }

    /// <summary>
    /// Coroutine that waits the given seconds of game time and then runs the action.
    /// </summary>
    static IEnumerator After(float seconds, Action then) { yield return new WaitForSeconds(seconds); then(); }

    [Fact]
    public void MonoLizer_CallbacksAndRoutines_Demo()
    {
        // The update callback runs once per frame, so it counts 3 over three frames before
        // removal. The routine started through MonoLizer completes its 1 s wait even across a
        // scene load. StartRoutineByName runs this test's RunByName. None of it may log anything.
        int ticks = 0; bool done = false;
        UnityAction tick = () => ticks++;
        var log = Logged(() =>
        {
            new GameObject("demo").AddComponent(Type.GetType("MonoLizerDemo, Game"));
            Singleton<MonoLizer>.Instance.AddUpdateCallback(tick);
            Singleton<MonoLizer>.Instance.StartRoutine(After(1f, () => done = true));
            Singleton<MonoLizer>.Instance.StartRoutineByName(nameof(RunByName), this); Frames(3);
            Singleton<MonoLizer>.Instance.RemoveUpdateCallback(tick);
            SceneManager.LoadScene("Scene_02"); Run(3f);
        });
        True(ticks == 3 && done && ranByName);
        Empty(log);
    }

    /// <summary>
    /// Set by RunByName so the test can see that the routine started by name actually ran.
    /// </summary>
    bool ranByName;
    IEnumerator RunByName() { ranByName = true; yield break; }

    [Fact]
    public void MonoEventCaller_LifecycleEvents()
    {
        // Reading Instance and stepping creates the caller. Each following frame raises fixed
        // update, update, late update and GUI in that order.
        var seen = new List<string>(); var caller = MonoEventCaller.Instance; Step();
        caller.FixedUpdateEvent += () => seen.Add("fixed"); caller.UpdateEvent += () => seen.Add("update");
        caller.LateUpdateEvent += () => seen.Add("late"); caller.GuiEvent += () => seen.Add("gui");
        Frames(2);
        Equal("fixed update late gui fixed update late gui", Join(seen));
    }

    /// <summary>
    /// Adapts a delegate to ITickable so the test can record tick order.
    /// </summary>
    sealed class Ticker : TickManager.ITickable { public Action OnTick; public void Tick(TickArgs args) => OnTick(); }

    [Fact]
    public void TickManager_RegistrationOrder_OncePerListener()
    {
        var seen = new List<string>(); var tm = Singleton<TickManager>.Instance;
        Ticker a = new Ticker { OnTick = () => seen.Add("a") }, b = new Ticker { OnTick = () => seen.Add("b") };
        // Registering b twice keeps one entry in first-registration order, so the tick gives "b
        // a". After Unregister only a ticks, and after Clear nothing does.
        tm.Register(b); tm.Register(a); tm.Register(b);
        tm.TickAll(new TickArgs());
        tm.Unregister(b); tm.TickAll(new TickArgs());
        tm.Clear(); tm.TickAll(new TickArgs());
        Equal("b a a", Join(seen));
    }

    [Fact]
    public void Panel_FindChild_ShowAndCloseWithTheFade()
    {
        var p = Ui("ContinuePanel");
        // FindChild<T> returns null both when the named child lacks T (txtTip has no Button) and
        // when no child has the name.
        True(p.FindChild<Button>("btnConfirm") && p.FindChild<Text>("txtTip") && !p.FindChild<Button>("txtTip") && !p.FindChild<Transform>("no"));
        False(Shown(p, "btnConfirm"));
        // Show(true) starts with the fade mask opaque and clears it within 0.4 s. Close(true)
        // keeps the panel visible while the mask is partway at 0.15 s and hides it by 0.4 s.
        // Show(false) shows at once with a clear mask.
        p.Show(true);
        True(Shown(p, "btnConfirm") && p.FadeMask.color.a == 1f);
        Run(0.4f); Equal(0f, p.FadeMask.color.a, 3);
        p.Close(true); Run(0.15f);
        True(Shown(p, "btnConfirm") && p.FadeMask.color.a > 0.2f && p.FadeMask.color.a < 0.8f);
        Run(0.25f); False(Shown(p, "btnConfirm"));
        p.Show(false);
        True(Shown(p, "btnConfirm") && p.FadeMask.color.a == 0f);
    }

    [Fact]
    public void Panel_SharedInterceptMask_SwitchTo()
    {
        var cont = Ui("ContinuePanel");
        var info = Panel("ItemInfoPanel");
        // One intercept mask is shared by all panels. Showing a panel moves it under that panel as
        // the first sibling, behind the other children.
        var mask = BasePanelCtrl.InterceptMask;
        cont.Show(false);
        True(mask.transform.parent == cont.transform && mask.transform.GetSiblingIndex() == 0);
        // Clicking the mask leaves ContinuePanel open, but the same click closes ItemInfoPanel.
        Click(mask.gameObject); Run(0.5f);
        True(Shown(cont, "btnConfirm"));
        // SwitchTo, by type or by name, hides the current panel, shows the target and moves the
        // shared mask to it.
        cont.SwitchTo<ItemInfoPanelCtrl>(); Run(0.5f);
        True(!Shown(cont, "btnConfirm") && Shown(info, "txtName") && mask.transform.parent == info.transform);
        Click(mask.gameObject); Run(0.5f);
        False(Shown(info, "txtName"));
        info.Show(false); info.SwitchTo("ContinuePanel"); Run(0.5f);
        True(Shown(cont, "btnConfirm") && !Shown(info, "txtName"));
        // Closing ContinuePanel with both flags set does not take the shared mask with it. Showing
        // ItemInfoPanel afterwards reattaches the same mask.
        cont.Close(false, true); Step();
        info.Show(false);
        True(BasePanelCtrl.InterceptMask && BasePanelCtrl.InterceptMask.transform.parent == info.transform);
    }

    [Fact]
    public void Panel_InstantiateAndReplaceChild()
    {
        var p = Ui("ContinuePanel");
        var holder = p.FindChild<Transform>("txtTip");
        // The instantiated prefab is parented under the given holder, and FindChild on the panel
        // then finds btnClose inside it.
        var first = p.InstantiateChild("Prefabs/UI/Dialog", holder);
        True(first.transform.parent == holder && first.transform.Find("btnClose") == p.FindChild<Transform>("btnClose"));
        // ReplaceChild destroys the old instance, which is gone after a frame, and puts the new
        // one under the same parent, so FindChild now returns the new btnClose. A prefab path with
        // no asset gives null.
        var second = p.ReplaceChild("Prefabs/UI/Dialog", first.transform); Step();
        True(first == null && second.transform.parent == holder && p.InstantiateChild("Prefabs/UI/No", holder) == null);
        Same(second.transform.Find("btnClose"), p.FindChild<Transform>("btnClose"));
    }

    /// <summary>
    /// Minimal Panel subclass that loads the "Dialog" prefab and exposes the created object.
    /// </summary>
    sealed class DialogPanel : Panel
    {
        public DialogPanel() { LoadPanel("Dialog"); }
        public GameObject Go => panelObject;
    }

    [Fact]
    public void PanelStack_OpenPanel_CloseButton_CloseAll()
    {
        var stack = Singleton<PanelStack>.Instance;
        // Three dialogs opened through the stack go under the Normal layer root. One is closed by
        // its own close button and one by Close(b), leaving c. CloseAll then closes c without
        // logging anything.
        DialogPanel a = stack.OpenPanel<DialogPanel>(), b = stack.OpenPanel<DialogPanel>(), c = stack.OpenPanel<DialogPanel>();
        Same(Singleton<PanelManager>.Instance.GetUiRoot(PanelLayer.Normal), a.Go.transform.parent);
        Click(a.Go.transform.Find("btnClose").gameObject); stack.Close(b); Step();
        True(a.Go == null && b.Go == null && c.Go != null);
        Empty(Logged(() => { stack.CloseAll(); Step(); }));
        True(c.Go == null);
    }

    [Fact]
    public void PuzzleDataStore_TablesAndLookups()
    {
        var s = Singleton<PuzzleDataStore>.Instance;
        // Non-short-circuit & makes every TryGet run and assign its out variable, which the later
        // asserts read. A name with no entry returns false.
        True(s.TryGetPanel("Room01", out var room) & s.TryGetItem("note", out var note) & s.TryGetPuzzle("PzlLine", out var line) & !s.TryGetItem("no", out _));
        True(s.TryGetPuzzleBtn("PzlOrder_btnC", out var btn) & s.TryGetFormula("photo", out var f) & s.TryGetResponse("Room01_bg_0", out _));
        s.GetPuzzleBtnsByPuzzle("PzlOrder", out var order);
        // PzlLine has nine buttons in phase 1 and none in phase 2.
        s.GetPuzzleBtnsByPuzzlePhase("PzlLine", 1, out var phase1);
        s.GetPuzzleBtnsByPuzzlePhase("PzlLine", 2, out var phase2);
        Equal(("EnterPanel", "纸条", 2, "Sprites/Items/note"), (room.Pre, note.Name, note.ItemType, note.Icon));
        Equal(("202", "12369", 3, 1, "Sprites/Pzl/Line/"), (line.PzlType, line.Answer, line.CountsPerRow, line.CurrPhase, line.SpriteDir));
        Equal(("3", 1, 2, "Sprites/Pzl/Order/"), (btn.ValueLoopType, btn.InitValue, btn.RightValue, btn.SpriteDir));
        Equal(("btnA btnB btnC btnD", 9, 0), (Join(order.Select(x => x.BtnName)), phase1.Count, phase2.Count));
        Equal(("key note", "Room01_fxIntro", 4), (f.SubItem1 + " " + f.SubItem2, Join(s.GetOnceEffectKeys()), s.GetMessages().Length));
        StartsWith("Opening;", s.GetMessages()[0].Text);
    }

    [Fact]
    public void RoleConfig_ReadsTheGb2312Csv()
    {
        // Row keys come back in file order, values split into lists, and a key with no row gives
        // null.
        var roles = Singleton<RoleConfig>.Instance;
        Equal("1 2 3", Join(roles.GetAll().Keys));
        Equal(("张三", "主角", "李四"), (roles["1"].Name, roles["1"].Remark, roles["2"].Name));
        Equal(("1 2 3", "6"), (Join(roles["1"].Values), Join(roles["3"].Values)));
        Null(roles["9"]);
        // Under a decimal-comma culture, "1.5" still parses as 1.5. The null field entry makes the
        // middle column be skipped.
        TestEnv.InDecimalCommaLocale(() => Equal(("7", 1.5f), ScaleTable.Parse("7,no column,1.5")));
    }

    public class ScaleRow : ConfigRow { public float Scale; }
    /// <summary>
    /// Table over ScaleRow whose Parse exposes ParseObj, which fills fields from the CSV columns by
    /// position.
    /// </summary>
    public class ScaleTable : ConfigTable<ScaleRow, ScaleTable>
    {
        public static (string, float) Parse(string line)
        {
            var row = new ScaleRow();
            Instance.ParseObj(row, new[] { typeof(ScaleRow).GetField("Id"), null, typeof(ScaleRow).GetField("Scale") }, line);
            return (row.Id, row.Scale);
        }
    }

    [Fact]
    public void GameData_ReadBackAfterRestart()
    {
        // Adding "key" twice stores it once, so removing note leaves "key photo". Solving a puzzle
        // twice stores it once. A second SetChangedObject for the same child overwrites the first
        // value.
        foreach (var item in new[] { "key", "note", "key", "photo" }) GameData.AddItem(item);
        GameData.RemoveItem("note");
        GameData.AddSolvedPuzzle("PzlOrder"); GameData.AddSolvedPuzzle("PzlOrder");
        GameData.SetChangedObject("Room01", "fxIntro", "0"); GameData.SetChangedObject("Room01", "fxIntro", "1");
        // Button states and values are edited through the returned dictionaries and persisted by
        // their explicit Save calls. After the restart, every value reads back, names never stored
        // return null, and GetBtnValues(false) gives an empty table.
        GameData.GetBtnStates(true)["bg"] = 2; GameData.SaveBtnStates();
        GameData.GetBtnValues(true)["btnA"] = 3; GameData.SaveBtnValues();
        GameData.SetLastStage("Room01"); GameData.SetList("bg", new List<string> { "a", "b" }); GameData.SetLui("lui.ro");
        TestEnv.Restart();
        Equal(("key photo", "PzlOrder", "1"), (Join(GameData.GetItems()), Join(GameData.GetSolvedPuzzles()), GameData.GetChangedObject("Room01")["fxIntro"]));
        Equal((2, 3, "Room01", "lui.ro", "a b"), (GameData.GetBtnStates(true)["bg"], GameData.GetBtnValues(true)["btnA"], GameData.GetLastStage(), GameData.GetLui(), Join(GameData.GetList("bg"))));
        True(GameData.GetChangedObject("Room02") == null && GameData.GetList("no") == null && GameData.GetBtnValues(false).Count == 0);
    }

    [Fact]
    public void GameData_Stamina_ClearAll()
    {
        // With no saved value, LoadStamina returns −1. Opening the Stamina UI creates StaminaCtrl,
        // and the saved 7 survives a restart. ClearAll removes the items and the Stamina key at
        // once, and the second restart shows the clearing persisted.
        Equal(-1, GameData.LoadStamina());
        Ui("Stamina");
        StaminaCtrl.Instance.Stamina = 7;
        GameData.SaveStamina(); GameData.AddItem("key"); TestEnv.Restart();
        Equal(7, GameData.LoadStamina());
        GameData.ClearAll();
        True(GameData.GetItems().Count == 0 && !PlayerPrefs.HasKey("Stamina") && GameData.LoadStamina() == -1);
        TestEnv.Restart();
        Empty(GameData.GetItems());
    }

    [Fact]
    public void DesCrypto_StringsAndFilesRoundTrip()
    {
        // Encryption with "12345678-more" decrypts with "12345678", so only the first 8 key
        // characters count. A different key decrypts to null, and the 5-character key "short"
        // makes encryption return null.
        string text = "密室 escape 2232", enc = DesCrypto.EncryptDes(text, "12345678-more"), file = Path.Combine(TestEnv.SaveDir, "f");
        True(enc != text && DesCrypto.DecryptDes(enc, "12345678") == text);
        Equal((null, null), (DesCrypto.DecryptDes(enc, "87654321"), DesCrypto.EncryptDes(text, "short")));
        byte[] data = Encoding.UTF8.GetBytes(enc + text + enc), key = Encoding.ASCII.GetBytes("abcdefgh");
        File.WriteAllBytes(file, data);
        // Key and IV are the same 8 bytes. The file round-trip restores the exact bytes, and the
        // encrypted file's opening bytes differ from the plain ones.
        DesCrypto.EncryptFile(file, file + ".des", key, key); DesCrypto.DecryptFile(file + ".des", file + ".out", key, key);
        True(File.ReadAllBytes(file + ".out").SequenceEqual(data) && !File.ReadAllBytes(file + ".des").Take(data.Length).SequenceEqual(data));
    }

    [Fact]
    public void Md5Hash_StringsFilesAndVerify()
    {
        string file = Path.Combine(TestEnv.SaveDir, "md5.txt");
        File.WriteAllText(file, "message digest");
        // Expected hex digests of the empty string, of "abc" and of the file's text.
        Equal("d41d8cd98f00b204e9800998ecf8427e 900150983cd24fb0d6963f7d28e17f72 f96b697d7cb7938d525a2f31aaf161d0", Md5Hash.HashString("") + " " + Md5Hash.HashString("abc") + " " + Md5Hash.HashFile(file));
        string hash = Md5Hash.HashString("url" + "k1");
        // The flag is reset first because VerifyHash sets it on failure. It checks the hash of the
        // concatenated arguments, "url" + "k1".
        Md5Hash.VerificationFailed = false;
        True(Md5Hash.VerifyHash(hash, "url", "k1") && !Md5Hash.VerificationFailed);
        True(!Md5Hash.VerifyHash(hash, "url", "k2") && Md5Hash.VerificationFailed);
    }

    [Theory]
    [InlineData(55, "04364420e25c512fd958a70738aa8f72")]
    [InlineData(56, "668a72d5ba17f08e62dabcafad6db14b")]
    [InlineData(57, "693037871c4a9d3d8685018905cb530a")]
    [InlineData(120, "fb98667f98096de92620b64f46e1c5b5")]
    public void Md5Hash_LengthsAroundThePaddingBoundary(int length, string md5)
    {
        Equal(md5, Md5Hash.HashString(new string('x', length)));
    }

    [Fact]
    public void MyMemoryStream_BinaryRoundTripOfEveryType()
    {
        var w = new MyMemoryStream();
        // Writes the extreme value of each integer type, two floats, both bools, a non-ASCII
        // string and an empty string. Reading them back in the same order ends with Position equal
        // to Length.
        w.WriteInt16(-2); w.WriteUInt16(65535); w.WriteInt32(int.MinValue); w.WriteUInt32(uint.MaxValue);
        w.WriteInt64(long.MinValue); w.WriteUInt64(ulong.MaxValue); w.WriteSingle(1.5f); w.WriteDouble(-2.25);
        w.WriteBool(true); w.WriteBool(false); w.WriteString("小哥1号"); w.WriteString("");
        var r = new MyMemoryStream(w.ToArray());
        Equal(((short)-2, (ushort)65535, int.MinValue, uint.MaxValue), (r.ReadInt16(), r.ReadUInt16(), r.ReadInt32(), r.ReadUInt32()));
        Equal((long.MinValue, ulong.MaxValue, 1.5f, -2.25), (r.ReadInt64(), r.ReadUInt64(), r.ReadSingle(), r.ReadDouble()));
        Equal((true, false, "小哥1号", "", r.Length), (r.ReadBool(), r.ReadBool(), r.ReadString(), r.ReadString(), r.Position));
        // A string of 65536 characters, one more than ushort.MaxValue, throws, and the writer's
        // length is unchanged afterwards.
        Throws<InvalidCastException>(() => w.WriteString(new string('a', 65536)));
        Equal(r.Length, w.Length);
    }

    /// <summary>
    /// Reference-rich type with fields, a property, an array, a list, a dictionary and a self-typed
    /// child that allows cycles.
    /// </summary>
    public class Node
    {
        public int Id; public int[] Values; public Node Child; public List<string> Names;
        public string Name { get; set; }
        public Dictionary<string, int> Counts;
    }
    /// <summary>
    /// Has only some of Node's member names, to test copying between different types.
    /// </summary>
    public class Tag { public int Id; public List<string> Names; public string Name { get; set; } }

    [Fact]
    public void CloneUtil_DeepCopyAndCopyMembers()
    {
        var src = new Node { Id = 1, Name = "a", Values = new[] { 1, 2 }, Child = new Node { Id = 2 }, Names = new List<string> { "x", "y" }, Counts = new() { ["k"] = 3 } };
        // src.Child.Child = src makes a cycle.
        src.Child.Child = src;
        var target = new Node { Id = 9 };
        // Both CopyMembers and CloneObject produce copies whose child, array, list and dictionary
        // are new instances with equal contents.
        CloneUtil.CopyMembers(src, target);
        foreach (var c in new[] { (Node)CloneUtil.CloneObject(src), target })
        {
            Equal((1, "a", "1 2", 2, "x y", 3), (c.Id, c.Name, Join(c.Values), c.Child.Id, Join(c.Names), c.Counts["k"]));
            True(c.Child != src.Child && c.Values != src.Values && c.Names != src.Names && c.Counts != src.Counts);
        }
        var copy = (Node)CloneUtil.CloneObject(src);
        // Cloning keeps the cycle: the copy's grandchild is the copy itself, not src.
        Same(copy, copy.Child.Child);
        var tag = new Tag();
        // Between different types only the same-named members Id, Name and Names are copied.
        // CloneObject returns null for null and an equal value for a string.
        CloneUtil.CopyMembers(src, tag);
        Equal((1, "a", "x y"), (tag.Id, tag.Name, Join(tag.Names)));
        Null(CloneUtil.CloneObject(null));
        Equal("lever", CloneUtil.CloneObject("lever"));
    }

    [Fact]
    public void DirectionUtil_DirectionsRotationAndFacing()
    {
        Vector3 a = new Vector3(3, 5, 9), b = new Vector3(2, 3, 4);
        // GetFlatDirection(3,5,9 − 2,3,4) zeroes the last component of (1,2,5), giving (1,2,0).
        // ToVector2Direction gives (1,2).
        Equal((new Vector3(1, 2, 0), new Vector2(1, 2)), (DirectionUtil.GetFlatDirection(a, b), DirectionUtil.ToVector2Direction(a, b)));
        // The target's y is 0, so the returned rotation turns up onto right, within 0.001.
        True(Vector3.Distance(Vector3.right, DirectionUtil.GetIndicatorRotation(Vector3.zero, new Vector3(2, 0, 5)) * Vector3.up) < 1e-3f);
        var t = new GameObject("t").transform;
        // A fresh transform at the origin faces (0.1,10,3) but not (1,1,0).
        True(DirectionUtil.IsFacing(t, new Vector3(0.1f, 10, 3)) && !DirectionUtil.IsFacing(t, new Vector3(1, 1, 0)));
    }

    [Fact]
    public void FlagState_AddAndClearBits()
    {
        // FlagState is static, so both bits are cleared first to start from a known state.
        // Clearing one bit leaves the other set.
        FlagState.Clear(FlagState.FlagOne | FlagState.FlagTwo);
        FlagState.AddFlag(FlagState.FlagOne); FlagState.AddFlag(FlagState.FlagTwo); FlagState.Clear(FlagState.FlagOne);
        True(!FlagState.HasFlagOne && FlagState.HasFlagTwo && !FlagState.IsEmpty);
        FlagState.Clear(FlagState.FlagTwo);
        True(FlagState.IsEmpty);
    }

    [Fact]
    public void UnityExtensions_Helpers()
    {
        GameObject root = new GameObject("root"), a = new GameObject("btnA"), keep = new GameObject("keep"), b = new GameObject("btnB");
        a.transform.SetParent(root.transform); keep.transform.SetParent(root.transform); b.transform.SetParent(a.transform);
        root.transform.position = new Vector3(10, 20, 30);
        var button = a.AddComponent<Button>();
        b.AddComponent<Button>(); b.SetActive(false);
        // SetX, SetY and SetZ set world coordinates, so under a parent at (10,20,30) the local
        // position becomes (1−10, 2−20, 3−30).
        a.transform.SetX(1); a.transform.SetY(2); a.transform.SetZ(3);
        Equal(new Vector3(-9, -18, -27), a.transform.localPosition);
        // FindChildComponent takes a path relative to the object and finds the inactive btnB. The
        // bare name "btnB" is not a direct child, so it gives null. The prefix search counts both
        // buttons, including the inactive one.
        True(root.FindChildComponent<Button>("btnA/btnB") == b.GetComponent<Button>() && root.FindChildComponent<Button>("btnB") == null);
        Equal(2, root.FindChildComponentsByPrefix<Button>("btn").Count);
        root.DeactivateOthers("keep"); True(!a.activeSelf && keep.activeSelf);
        keep.SetActive(false); root.ActivateOthers("keep"); True(a.activeSelf && !keep.activeSelf);
        var img = keep.AddComponent<Image>();
        img.color = new Color(1f, 0.5f, 0f, 0.8f);
        // (1,0.5,0) times 0.5 gives (0.5,0.25,0), and adding 0.1 gives (0.6,0.35,0.1). Only
        // SetAlpha changes alpha, to 0.2.
        img.MultiplyRgbKeepAlpha(0.5f); img.BrightenColor(0.1f); img.SetAlpha(0.2f);
        var c = img.color;
        Equal("0.60 0.35 0.10 0.20", $"{c.r:0.00} {c.g:0.00} {c.b:0.00} {c.a:0.00}");
        int clicks = 0;
        // ReplaceListener removes the +10 listener before adding its own, so one invoke gives 1.
        button.onClick.AddListener(() => clicks += 10); button.onClick.ReplaceListener(() => clicks++); button.onClick.Invoke();
        Equal(1, clicks);
        // Returns the existing component when present, otherwise adds one.
        True(a.transform.GetOrAddComponent<Button>() == button && keep.transform.GetOrAddComponent<CanvasGroup>() == keep.GetComponent<CanvasGroup>());
    }

    [Fact]
    public void SetBrightnessHsv_SetsValueKeepsSaturation()
    {
        // The second color has alpha 0.5 to show that alpha is kept.
        foreach (var c in new[] { new Color(0.8f, 0.4f, 0.2f), new Color(0.1f, 0.2f, 0.6f, 0.5f) })
        {
            var mat = new Material((Shader)null) { color = c };
            mat.SetBrightnessHsv(0.5f);
            Color.RGBToHSV(c, out float h0, out float s0, out _);
            Color.RGBToHSV(mat.color, out float h, out float s, out float v);
            // Hue and saturation match the original to three places while value becomes 0.5.
            Equal($"{h0:0.000} {s0:0.000} 0.500 {c.a}", $"{h:0.000} {s:0.000} {v:0.000} {mat.color.a}");
        }
    }

    [Fact]
    public void GameHelpers_SpecialTokens_MyLogger()
    {
        var cont = Ui("ContinuePanel");
        var btn = cont.FindChild<Button>("btnConfirm");
        string Resolve(Button sender, string param) { GameHelpers.ResolveTarget(cont, sender, param, out var p, out var t); return p.name + "." + t.name; }
        // A blank parameter resolves to the sender in the calling panel. A single name resolves to
        // that child of the calling panel. "Panel.child.x" resolves to another panel's child, with
        // the extra segment ignored.
        Equal("ContinuePanel.btnConfirm ContinuePanel.txtTip ItemInfoPanel.txtName", Join(new[] { Resolve(btn, " "), Resolve(btn, "txtTip"), Resolve(null, "ItemInfoPanel.txtName.x") }));
        string Split(string path) { GameHelpers.SplitPath("P", "g", path, out var p, out var g); return GameHelpers.JoinDot(p, g); }
        // With defaults P and g, a blank path keeps both and a single segment replaces the group.
        // "Q.y.z" uses its first two segments. NormalizeKey drops spaces and parentheses, so "
        // Door (1) a " becomes "Door1a".
        Equal("P.g P.x Q.y L3_box Door1a", Join(new[] { Split(" "), Split("x"), Split("Q.y.z"), GameHelpers.JoinUnderscore("L3", "box"), GameHelpers.NormalizeKey(" Door (1) a ") }));
        string Tokens(string path) => SpecialTokens.TryGetSpecialValues(path, out var all) ? Join(all) : all == null ? "none" : "?";
        // Paths that resolve give their values. "Room01.bg" returns false with a null list, shown
        // as "none".
        Equal("key note|key note|photo|none", string.Join("|", new[] { "Room01.?", "$lui.ro.x", "$lgi.ro", "Room01.bg" }.Select(Tokens)));
        int calls = 0;
        // InvokeAction runs the action and InvokeActionWith passes its argument, so the count is 1
        // + 10.
        MyLogger.InvokeAction(() => calls++); MyLogger.InvokeActionWith<int>(n => calls += n, 10);
        Equal(11, calls);
    }

    [Fact]
    public void PuzzleUtil_Neighbours_SolvedLayouts()
    {
        int[] grid = { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        // For a 3×3 grid this lists the 8-direction neighbours in ascending order. The centre, 5,
        // gets all eight others. Corner 1 gets 2, 4 and 5, and edge 2 gets 1, 3, 4, 5 and 6.
        Equal("12346789 245 256 458 568 13456", Join(new[] { 5, 1, 3, 7, 9, 2 }.Select(v => PuzzleUtil.BuildSequenceString(v, grid, 3))));
        Ui("Room01").Show(false); Step();
        BasePzlPanelCtrl order = (BasePzlPanelCtrl)Panel("PzlOrder"), line = (BasePzlPanelCtrl)Panel("PzlLine");
        var sprite = order.FindChild<Image>("btnA").sprite;
        // Applying the puzzle types makes the buttons non-interactable and leaves btnA's sprite
        // unchanged. The line puzzle's LineRenderer gets 9 points, and the ninth sits at btn9.
        PuzzleUtil.ApplyPuzzleType(order, "PzlOrder"); PuzzleUtil.ApplyPuzzleType(line, "PzlLine");
        True(!order.FindChild<Button>("btnA").interactable && !line.FindChild<Button>("btn5").interactable);
        var lr = line.GetComponentInChildren<LineRenderer>();
        Equal((sprite, 9, line.FindChild<Transform>("btn9").position), (order.FindChild<Image>("btnA").sprite, lr.positionCount, lr.GetPosition(8)));
    }
}
