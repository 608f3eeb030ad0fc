/*
 * Each test drives the game end to end through TestEnv and then asserts on what the player would
 * see or hear, or on GameData. It starts from a fresh world with no singletons, no events and a
 * new temporary save folder. A test may seed the save before GameData reads it again. It then
 * clicks objects by path suffix and advances EngineLoop time. NewGame and Continue wrap the two
 * usual ways into the first stage. Calling TestEnv.Restart mid-test makes GameData reload the
 * save, so later asserts check what was persisted. Tests run one at a time because they share
 * static state.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Returns null when no active object's path ends with the given suffix, so
    /// Assert.Null(Find(...)) passes for an object that is destroyed or merely inactive.
    /// </summary>
    static GameObject Find(string path) => TestEnv.Find(path);
    /// <summary>
    /// Txt and SpriteOf dereference Find's result, so a missing object throws
    /// NullReferenceException instead of failing an assertion. SpriteOf yields null only when the
    /// Image has no sprite.
    /// </summary>
    static string Txt(string path) => Find(path).GetComponent<Text>().text;
    static string SpriteOf(string path) => Find(path).GetComponent<Image>().sprite?.name;
    static AudioSource Bgm => Find("BGM").GetComponent<AudioSource>();
    /// <summary>
    /// Checks which clip each SE source holds, not whether it is still playing, so a sound counts
    /// as played even after it has finished.
    /// </summary>
    static bool SePlayed(string clip) => Find("SE").GetComponents<AudioSource>().Any(s => s.clip && s.clip.name == clip);
    /// <summary>
    /// A property, so each use reads StaminaCtrl.Instance again instead of keeping a reference from
    /// an earlier boot.
    /// </summary>
    static StaminaCtrl Stamina => StaminaCtrl.Instance;

    /// <summary>
    /// Each path is clicked in its own frame, and a path with no active target fails the test at
    /// that click.
    /// </summary>
    static void Clicks(params string[] paths)
    {
        foreach (string p in paths) TestEnv.Click(p);
    }

    /// <summary>
    /// Boots on an empty save, presses start and allows 0.5 s for the switch to the room. Three
    /// btnNext presses step through the three lines of the opening plot that
    /// Plot_ShowsLinesOneByOne checks.
    /// </summary>
    static void NewGame(bool readPlot = true)
    {
        TestEnv.Boot();
        TestEnv.Click("btnStart");
        EngineLoop.Run(0.5f);
        if (readPlot) Clicks("btnNext", "btnNext", "btnNext");
    }

    /// <summary>
    /// Seeds a save with the last stage, the given items, fxIntro marked as changed and PzlOrder
    /// solved. Boot then reruns GameData on it before Continue is pressed.
    /// </summary>
    static void Continue(params string[] items)
    {
        TestEnv.Boot(() =>
        {
            GameData.SetLastStage("Room01");
            foreach (string item in items) GameData.AddItem(item);
            GameData.SetChangedObject("Room01", "fxIntro", "1");
            GameData.AddSolvedPuzzle("PzlOrder");
        });
        TestEnv.Click("btnContinue");
        EngineLoop.Run(0.5f);
    }

    [Fact]
    public void Boot_ShowsEntryScreenWithOpeningMusicFadingIn()
    {
        TestEnv.Boot();
        Assert.NotNull(Find("EnterPanel/btnStart"));
        Assert.NotNull(Find("EnterPanel/btnContinue"));
        Assert.Equal("bgm_01", Bgm.clip.name);
        Assert.True(Bgm.isPlaying);
        // Sampled after Boot's 0.5 s. The value must already be above zero and still rising a
        // second later, which shows a fade rather than a jump.
        float early = Bgm.volume;
        EngineLoop.Run(1);
        Assert.True(Bgm.volume > early && early > 0f, $"volume {early} -> {Bgm.volume}");
        EngineLoop.Run(2);
        // After 3.5 s in total the fade has reached the configured music volume, compared to 3
        // decimal places.
        Assert.Equal(Main.GlobalVars.Volume_BGM, Bgm.volume, 3);
    }

    [Fact]
    public void SoundButtons_MuteAndUnmuteTheMusic()
    {
        TestEnv.Boot();
        TestEnv.Click("btnSoundOn");
        // Two seconds lets the opening fade keep running, proving it does not unmute the music.
        EngineLoop.Run(2);
        Assert.True(Bgm.mute, "the opening fade-in must not bring the music back");
        // The two sound buttons swap, so only the one for the opposite action stays active.
        Assert.Null(Find("btnSoundOn"));
        TestEnv.Click("btnSoundOff");
        Assert.False(Bgm.mute);
        Assert.Equal(Main.GlobalVars.Volume_BGM, Bgm.volume, 3);
        Assert.NotNull(Find("btnSoundOn"));
        Assert.Null(Find("btnSoundOff"));
    }

    [Fact]
    public void NewGame_WithoutSave_ShowsFirstStagePlotAndItemBar()
    {
        NewGame(readPlot: false);
        Assert.Null(Find("btnStart"));
        Assert.NotNull(Find("Room01/bg"));
        Assert.Equal("醒来时，我在一间陌生的房间里。", Txt("MessagePanel/txtMessage"));
        Assert.NotNull(Find("ItemPanel/btnItem1"));
        Assert.Equal("Room01", GameData.GetLastStage());
        // Entering the game makes exactly one banner request.
        Assert.Equal(1, SingletonMono<BannerAdMgr>.Instance.bannerRequests);
        EngineLoop.Run(2);
        // The room music replaces the opening track within two seconds.
        Assert.Equal("bgm_02", Bgm.clip.name);
    }

    [Fact]
    public void NewGame_WithSave_AsksFirst_CancelKeepsIt_ConfirmWipesIt()
    {
        TestEnv.Boot(() => { GameData.SetLastStage("Room01"); GameData.AddItem("key"); GameData.AddSolvedPuzzle("PzlOrder"); });
        TestEnv.Click("btnStart");
        Assert.StartsWith("亲,您上次有尚未完成的进度", Txt("ContinuePanel/txtTip"));
        // Cancel returns to the entry screen and leaves the saved items untouched.
        TestEnv.Click("btnCancel");
        EngineLoop.Run(0.5f);
        Assert.Null(Find("ContinuePanel/btnConfirm"));
        Assert.NotNull(Find("EnterPanel/btnStart"));
        Assert.Equal(new[] { "key" }, GameData.GetItems());

        // The second attempt confirms, which starts over and wipes the save.
        Clicks("btnStart", "btnConfirm");
        EngineLoop.Run(0.5f);
        Assert.Null(Find("ContinuePanel/btnConfirm"));
        Assert.NotNull(Find("Room01/bg"));
        Assert.NotNull(Find("ItemPanel/btnItem1"));
        // Reloading from disk shows that the wipe was written. The last stage is written again as
        // Room01.
        TestEnv.Restart();
        Assert.Empty(GameData.GetItems());
        Assert.Empty(GameData.GetSolvedPuzzles());
        Assert.Equal("Room01", GameData.GetLastStage());
    }

    [Fact]
    public void Continue_RestoresStageItemsCluesChangesAndSolvedPuzzles()
    {
        Continue("key", "note");
        Assert.Null(Find("btnStart"));
        Assert.NotNull(Find("Room01/bg"));
        // The restored item occupies the first child of the bar, with its icon sprite named after
        // it.
        Assert.Equal("key", Find("ItemPanel").transform.GetChild(0).name);
        Assert.Equal("key", SpriteOf("ItemPanel/key/icon"));
        Assert.Equal("note", Find("CluePanel").transform.GetChild(0).name);
        Assert.Equal("note", SpriteOf("CluePanel/note/icon"));
        // Because fxIntro is saved as changed, it loads without its animation controller,
        // Animation and AudioSource components.
        GameObject fx = Find("Room01/fxIntro");
        Assert.Null(fx.GetComponent<AnimObjCtrl>());
        Assert.Null(fx.GetComponent<Animation>());
        Assert.Null(fx.GetComponent<AudioSource>());
        // A solved puzzle comes back with all four buttons disabled.
        Assert.All("ABCD", c => Assert.False(Find("PzlOrder/btn" + c).GetComponent<Button>().interactable));
    }

    [Fact]
    public void Continue_ShowsAnUnsolvedPuzzleAtItsSavedValues()
    {
        TestEnv.Boot(() =>
        {
            GameData.SetLastStage("Room01");
            // Saved button values are keyed as puzzle name, underscore, button name.
            GameData.GetBtnValues(true)["PzlOrder_btnA"] = 2;
            GameData.GetBtnValues(true)["PzlOrder_btnB"] = 3;
            GameData.SaveBtnValues();
        });
        TestEnv.Click("btnContinue");
        EngineLoop.Run(0.5f);
        // A and B show their saved values 2 and 3. C and D have nothing saved and show the
        // starting value 1.
        Assert.Equal(new[] { "n2", "n3", "n1", "n1" }, "ABCD".Select(c => SpriteOf("PzlOrder/btn" + c)));
    }

    [Fact]
    public void Continue_WithoutSave_StartsNewGame()
    {
        // With no save, Continue behaves exactly like a new game.
        TestEnv.Boot();
        TestEnv.Click("btnContinue");
        EngineLoop.Run(0.5f);
        Assert.NotNull(Find("Room01/bg"));
        Assert.Equal("醒来时，我在一间陌生的房间里。", Txt("MessagePanel/txtMessage"));
        Assert.Equal("Room01", GameData.GetLastStage());
    }

    [Fact]
    public void Plot_ShowsLinesOneByOne_ClosesAfterLast()
    {
        NewGame(readPlot: false);
        TestEnv.Click("btnNext");
        Assert.Equal("门被锁上了。", Txt("MessagePanel/txtMessage"));
        TestEnv.Click("btnNext");
        Assert.Equal("得想办法出去。", Txt("MessagePanel/txtMessage"));
        TestEnv.Click("btnNext");
        EngineLoop.Run(0.5f);
        Assert.Null(Find("MessagePanel/txtMessage"));
    }

    [Fact]
    public void GotoPlot_ShowsOnlyThatPlot_ThenOpensThePanelAfterIt()
    {
        TestEnv.Boot();
        // GotoPlot shows the Ending plot first and opens Room01 only after the last line is
        // dismissed. One frame is enough for the text to appear.
        TestEnv.Panel<MessagePanelCtrl>().GotoPlot("Ending", "Room01");
        EngineLoop.Step();
        Assert.Equal("门开了，我终于逃了出来。", Txt("MessagePanel/txtMessage"));
        Assert.Null(Find("Room01/bg"));
        TestEnv.Click("btnNext");
        EngineLoop.Run(0.5f);
        Assert.Null(Find("MessagePanel/txtMessage"));
        Assert.NotNull(Find("Room01/bg"));
    }

    [Fact]
    public void ClueBar_SelectThenInfo_OtherSlotDropsSelection_EmptySlotDoesNothing()
    {
        Continue("note", "photo");
        Assert.Equal("photo", SpriteOf("CluePanel/photo/icon"));
        // With two clues the third slot is empty. Clicking it changes no sprite and opens no info
        // panel.
        TestEnv.Click("CluePanel/btnClue3");
        Assert.Equal("slot", SpriteOf("CluePanel/btnClue3"));
        Assert.Null(Find("ItemInfoPanel/txtName"));

        // The first click only highlights the clue.
        TestEnv.Click("CluePanel/note");
        Assert.Equal("item_selected", SpriteOf("CluePanel/note"));
        Assert.Null(Find("ItemInfoPanel/txtName"));
        // A click on the already highlighted clue opens its info panel with name and icon.
        TestEnv.Click("CluePanel/note");
        Assert.Equal("纸条", Txt("ItemInfoPanel/txtName"));
        Assert.Equal("note", SpriteOf("ItemInfoPanel/imgIcon"));

        // Selecting another clue moves the highlight.
        TestEnv.Click("CluePanel/photo");
        Assert.Equal("slot", SpriteOf("CluePanel/note"));
        Assert.Equal("item_selected", SpriteOf("CluePanel/photo"));
        // A click on the empty slot clears any highlight.
        TestEnv.Click("CluePanel/btnClue3");
        Assert.Equal("slot", SpriteOf("CluePanel/photo"));
    }

    [Fact]
    public void ClueBar_WhenFull_IgnoresAnotherClue()
    {
        Continue("note", "photo");
        CluePanelCtrl clues = TestEnv.Panel<CluePanelCtrl>();
        Singleton<PuzzleDataStore>.Instance.TryGetItem("note", out ItemCOData note);
        // Adds the note clue three more times directly through the panel.
        for (int i = 0; i < 3; i++) clues.SetClueItem(note, false);
        // Cast<Transform>() walks direct children only. Four matches means the two existing clues
        // plus two of the three adds, so the third add was ignored.
        Assert.Equal(4, Find("CluePanel").transform.Cast<Transform>().Count(t => t.name == "note" || t.name == "photo"));
    }

    /// <summary>
    /// The ?. makes this return null once the puzzle object has been removed.
    /// </summary>
    static Button OrderBtn(char c) => Find("PzlOrder/btn" + c)?.GetComponent<Button>();

    [Fact]
    public void OrderPuzzle_RightAnswer_SolvesAndLocks()
    {
        NewGame();
        Button a = OrderBtn('A');
        // From the starting value 1 this is the winning press sequence. The buttons lock in the
        // same frame as the last press.
        Clicks("PzlOrder/btnA", "PzlOrder/btnB", "PzlOrder/btnB", "PzlOrder/btnD");
        Assert.False(a.interactable);
        EngineLoop.Run(0.5f);
        // Half a second later the whole puzzle is gone and the success sound has been played.
        Assert.Null(OrderBtn('A'));
        Assert.True(SePlayed("right"));
        // Reloading the save proves the solved state was persisted.
        TestEnv.Restart();
        Assert.Contains("PzlOrder", GameData.GetSolvedPuzzles());
    }

    [Fact]
    public void Puzzles_APressOnTheOtherPuzzle_StartsThisOneAfresh()
    {
        NewGame();
        // A press on PzlOrder in between does not stop the line path 1-2-3-6-9 from solving.
        Clicks("PzlOrder/btnB", "grid/btn1", "grid/btn2", "grid/btn3", "grid/btn6", "grid/btn9");
        Assert.Contains("PzlLine", GameData.GetSolvedPuzzles());
    }

    [Fact]
    public void OrderPuzzle_WrongFullAnswer_PutsButtonsBack_ThenRightAnswerSolves()
    {
        NewGame();
        Clicks("PzlOrder/btnA", "PzlOrder/btnC");
        // One press moves a button from 1 to 2.
        Assert.Equal("n2", SpriteOf("PzlOrder/btnA"));
        Clicks("PzlOrder/btnC", "PzlOrder/btnC");
        // Four presses give A=2, C=3, which is rejected. The wrong sound needs one frame.
        EngineLoop.Step();
        Assert.True(SePlayed("wrong"));
        foreach (char c in "ABCD")
        {
            Assert.Equal("n1", SpriteOf("PzlOrder/btn" + c));
            // The reset is saved too, not only shown.
            Assert.Equal(1, GameData.GetBtnValues(true)["PzlOrder_btn" + c]);
        }
        // After the reset the winning sequence from the solving test works again.
        Clicks("PzlOrder/btnA", "PzlOrder/btnB", "PzlOrder/btnB", "PzlOrder/btnD");
        Assert.Contains("PzlOrder", GameData.GetSolvedPuzzles());
    }

    [Fact]
    public void OrderPuzzle_OnceButtonAtItsEnd_AddsNothing()
    {
        NewGame();
        Clicks("PzlOrder/btnA", "PzlOrder/btnB", "PzlOrder/btnA", "PzlOrder/btnA");
        // A reaches 3 and a further press leaves it at 3, as the Once mode trace in
        // AdvanceIndex_LoopModes shows.
        Assert.Equal("n3", SpriteOf("PzlOrder/btnA"));
        TestEnv.Click("PzlOrder/btnD");
        Assert.Contains("PzlOrder", GameData.GetSolvedPuzzles());
    }

    /// <summary>
    /// Calls AdvanceIndex the given number of times over values 1 to 3, starting at value 1, and
    /// returns every reached value concatenated. Each call must succeed and must report next as
    /// values[pos]. The line seen += value = next stores next as the new value and appends it.
    /// </summary>
    static string Steps(PuzzleMode mode, int clicks)
    {
        int[] values = { 1, 2, 3 };
        int value = 1, next = 0, pos = 0;
        bool backward = false;
        string seen = "";
        for (int n = 1; n <= clicks; n++)
        {
            Assert.True(PuzzleUtil.AdvanceIndex(value, values, ref next, ref pos, mode.ToConfigKey(), ref backward, n));
            Assert.Equal(values[pos], next);
            seen += value = next;
        }
        return seen;
    }

    [Fact]
    public void AdvanceIndex_LoopModes()
    {
        // The traces show each mode's path. Once stops at the end (2333). Loop wraps to the start
        // (2312). PingPong_Ring gives 2313212. PingPong_Line bounces between both ends (232123).
        Assert.Equal("2333", Steps(PuzzleMode.Once, 4));
        Assert.Equal("2312", Steps(PuzzleMode.Loop, 4));
        Assert.Equal("2313212", Steps(PuzzleMode.PingPong_Ring, 7));
        Assert.Equal("232123", Steps(PuzzleMode.PingPong_Line, 6));
        int next = 0, pos = 0;
        bool backward = false;
        // Mode key "9" makes the call fail.
        Assert.False(PuzzleUtil.AdvanceIndex(1, new[] { 1, 2 }, ref next, ref pos, "9", ref backward, 1));
        // The call also fails, under key "2", when the current value 7 is not in the list.
        Assert.False(PuzzleUtil.AdvanceIndex(7, new[] { 1, 2 }, ref next, ref pos, "2", ref backward, 1));
    }

    static LineRenderer Line => Find("PzlLine/grid").GetComponent<LineRenderer>();
    static Vector3 Pos(int cell) => Find("PzlLine/grid/btn" + cell).transform.position;

    [Fact]
    public void LinePuzzle_NeighboursExtendTheLine_RightPathSolves()
    {
        NewGame();
        LineRenderer line = Line;
        // Only 1 and 2 join the line. Pressing 2 again, going back to 1 and jumping to the distant
        // cell 9 add nothing.
        Clicks("grid/btn1", "grid/btn2", "grid/btn2", "grid/btn1", "grid/btn9");
        Assert.Equal(new[] { Pos(1), Pos(2) }, line.positions);
        Vector3[] path = { Pos(1), Pos(2), Pos(3), Pos(6), Pos(9) };
        // Completing 1-2-3-6-9 solves the puzzle at once. Sound and removal of the grid follow
        // within 0.5 s.
        Clicks("grid/btn3", "grid/btn6", "grid/btn9");
        Assert.Equal(path, line.positions);
        Assert.Contains("PzlLine", GameData.GetSolvedPuzzles());
        EngineLoop.Run(0.5f);
        Assert.True(SePlayed("right"));
        Assert.Null(Find("PzlLine/grid/btn1"));
    }

    [Fact]
    public void LinePuzzle_WrongPath_ClearsTheLine_AndAnyCellStartsAgain()
    {
        NewGame();
        // A full five-cell path that is wrong clears every line point and solves nothing. The
        // wrong sound follows one frame later.
        Clicks("grid/btn6", "grid/btn3", "grid/btn2", "grid/btn1", "grid/btn4");
        Assert.Equal(0, Line.positionCount);
        Assert.Empty(GameData.GetSolvedPuzzles());
        EngineLoop.Step();
        Assert.True(SePlayed("wrong"));
        // After a failed path, cell 1 starts a new one.
        Clicks("grid/btn1", "grid/btn2", "grid/btn3", "grid/btn6", "grid/btn9");
        Assert.Contains("PzlLine", GameData.GetSolvedPuzzles());
    }

    [Fact]
    public void StaminaBar_ShowsValueMaxAndCountdown()
    {
        TestEnv.Boot();
        // A new player starts at 20 of 20 with a five-minute countdown that drops by one second
        // per second.
        Assert.Equal("20", Txt("Stamina/txt_value"));
        Assert.Equal("/20", Txt("Stamina/txt_maxValue"));
        Assert.Equal("05:00", Txt("Stamina/txt_time"));
        EngineLoop.Run(1);
        Assert.Equal("04:59", Txt("Stamina/txt_time"));
    }

    [Fact]
    public void Stamina_EachPeriodAddsAPoint_UpToMax()
    {
        TestEnv.Boot();
        Stamina.ConsumeStamina(2);
        Assert.Equal("18", Txt("Stamina/txt_value"));
        // 305 s covers one 300 s period, giving one point.
        EngineLoop.Run(305);
        Assert.Equal("19", Txt("Stamina/txt_value"));
        EngineLoop.Run(600);
        // The next 600 s would add two points, but the value stops at the maximum of 20 and the
        // bar is full.
        Assert.Equal("20", Txt("Stamina/txt_value"));
        Assert.Equal(1f, Find("Stamina/img_bar").GetComponent<Image>().fillAmount);
    }

    /// <summary>
    /// Uses reflection because CanConsumeStamina is private.
    /// </summary>
    static bool CanConsume() => (bool)typeof(StaminaCtrl).GetMethod("CanConsumeStamina", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Stamina, null);

    [Fact]
    public void Stamina_AtZero_RefusesAndShowsTip_AdsAddPlusAmount_SavedInBothStores()
    {
        TestEnv.Boot();
        Assert.True(CanConsume());
        Assert.Null(Find("tipStamina"));
        // Consuming 25 from 20 leaves 0.
        Stamina.ConsumeStamina(25);
        Assert.Equal("0", Txt("Stamina/txt_value"));
        Assert.False(CanConsume());
        Assert.NotNull(Find("tipStamina"));
        TestEnv.Click("tipStamina/btnAds");
        // Each rewarded ad, from the tip or from the plus button, adds 2, so two ads give 4.
        Assert.Equal("2", Txt("Stamina/txt_value"));
        TestEnv.Click("Stamina/btn_plus");
        Assert.Equal("4", Txt("Stamina/txt_value"));
        Assert.Equal(2, SingletonMono<RewardAdsMgr>.Instance.rewardsGranted);
        // The new value is written to PlayerPrefs and to SaveData alike.
        Assert.Equal(4, PlayerPrefs.GetInt("Stamina", -1));
        Assert.Equal(4, SaveData.Load("Stamina", -1));
    }

    [Fact]
    public void Stamina_ReadBackAsTheSmallerOfBothStores()
    {
        TestEnv.Boot(() => { SaveData.Save("Stamina", 5); PlayerPrefs.SetInt("Stamina", 3); });
        // With 5 in SaveData and 3 in PlayerPrefs, the bar shows 3.
        Assert.Equal("3", Txt("Stamina/txt_value"));
        TestEnv.Boot(() => SaveData.Save("Stamina", 5));
        // With only SaveData set to 5, the bar shows the full 20.
        Assert.Equal("20", Txt("Stamina/txt_value"));
    }

    [Fact]
    public void Stamina_CountdownStartsWhenTheBarStarts_NotAtProgramStart()
    {
        // Builds the world without Main, so no stamina bar exists yet while 400 s of engine time
        // pass.
        TestEnv.Fresh();
        SaveData.Save("Stamina", 10);
        PlayerPrefs.SetInt("Stamina", 10);
        TestEnv.Restart();
        EngineLoop.Run(400);
        new GameObject("Main").AddComponent<Main>();
        EngineLoop.Run(1.5f);
        // About 1.5 s after Main appears the countdown reads 04:59 and the value is still 10. The
        // earlier 400 s therefore counted for nothing.
        Assert.Equal("04:59", Txt("Stamina/txt_time"));
        Assert.Equal("10", Txt("Stamina/txt_value"));
    }
}
