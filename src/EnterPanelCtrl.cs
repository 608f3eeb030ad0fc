/*
 * Title panel that chooses between a fresh game and resuming the stage saved in GameData. Start
 * asks for confirmation when a saved stage exists and wipes the save only if the player agrees;
 * Continue falls back to a new game when nothing is saved. Resuming shows the saved stage panel,
 * puts saved items back into the item or clue panel by type, replays the recorded object changes
 * for each panel and asks every puzzle panel to restore its layout. The two sound buttons toggle
 * mute, and whichever one is visible shows the current state.
 */
using static Main;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnterPanelCtrl : ProjBasePanelCtrl
{
    private readonly string tip = "亲,您上次有尚未完成的进度，是否要从头开始进行游戏?";
    private Button btnStart;
    private Button btnContinue;
    private Button btnSoundOn;
    private Button btnSoundOff;

    protected override void Awake()
    {
        base.Awake();
        btnStart = this.FindChild<Button>("btnStart");
        UnityExtensions.ReplaceListener(btnStart.onClick, OnStartClicked);
        btnContinue = this.FindChild<Button>("btnContinue");
        UnityExtensions.ReplaceListener(btnContinue.onClick, OnContinueClicked);
        btnSoundOn = this.FindChild<Button>("btnSoundOn");
        // Pressing the 'on' button mutes and swaps it for the 'off' button; the next line does the
        // reverse.
        UnityExtensions.ReplaceListener(btnSoundOn.onClick, () => { DisableSound(); });
        btnSoundOff = this.FindChild<Button>("btnSoundOff");
        UnityExtensions.ReplaceListener(btnSoundOff.onClick, () => { EnableSound(); });
    }

    private void EnableSound()
    {
        btnSoundOn.gameObject.SetActive(true);
        btnSoundOff.gameObject.SetActive(false);
        Singleton<AudioManager>.Instance.SetMute(false);
    }
    private void DisableSound()
    {
        btnSoundOn.gameObject.SetActive(false);
        btnSoundOff.gameObject.SetActive(true);
        Singleton<AudioManager>.Instance.SetMute(true);
    }

    private void OnStartClicked()
    {
        // With no saved stage there is nothing to lose, so the confirmation is skipped.
        if (string.IsNullOrEmpty(GameData.GetLastStage()))
        {
            StartNewGame();
            return;
        }
        ContinuePanelCtrl continuePanel = Singleton<PanelManager>.Instance.GetPanelCtrl<ContinuePanelCtrl>(PanelLayer.Message);
        continuePanel.ShowConfirm(tip, delegate ()
        {
            continuePanel.Close(true, false);
            GameData.ClearAll();
            StartNewGame();
        }, delegate ()
        {
            continuePanel.Close(true, false);
        });
    }
    private void OnContinueClicked()
    {
        string stage = GameData.GetLastStage();
        if (string.IsNullOrEmpty(stage))
        {
            StartNewGame();
            return;
        }
        ResumeGame(stage);
    }
    private void StartNewGame()
    {
        Singleton<AudioManager>.Instance.PlayBgm(GlobalVars.Path_Audio_Music02);
        Close(true, false);
        Singleton<GameFlowManager>.Instance.StartGame(false);
        Next.Show(true);
        // Saving the first stage's name here is what lets Continue resume from it later.
        GameData.SetLastStage(Next.name);
        Singleton<PanelManager>.Instance.GetPanelCtrl<MessagePanelCtrl>(PanelLayer.Message).GotoPlot("Opening", "");
        Singleton<PanelManager>.Instance.GetPanelCtrl<ItemPanelCtrl>(PanelLayer.Message).Show(true);
    }
    private void ResumeGame(string stage)
    {
        Singleton<AudioManager>.Instance.PlayBgm(GlobalVars.Path_Audio_Music02);
        Close(true, false);                               
        Singleton<GameFlowManager>.Instance.StartGame(true);
        Singleton<PanelManager>.Instance.GetPanelCtrl(stage, PanelLayer.Message).Show(true);
        List<string> list = GameData.GetItems();
        ItemPanelCtrl itemPanel = Singleton<PanelManager>.Instance.GetPanelCtrl<ItemPanelCtrl>(PanelLayer.Message);
        itemPanel.Show(true);
        CluePanelCtrl cluePanel = Singleton<PanelManager>.Instance.GetPanelCtrl<CluePanelCtrl>(PanelLayer.Message);
        foreach (string itemId in list)
        {
            // Ids missing from the puzzle store are skipped, and items that are neither usable nor
            // clue are not restored anywhere.
            if (!Singleton<PuzzleDataStore>.Instance.TryGetItem(itemId, out ItemCOData item))
                continue;
            
            int type = item.ItemType;
            if (type == ItemType.Usable.ToInt())
            {
                itemPanel.AddItem(item, true);
            }
            else if (type == ItemType.Clue.ToInt())
            {
                cluePanel.SetClueItem(item, true);
            }
        }
        // Only panels that have recorded changes in GameData are restored.
        foreach (string panelName in GameData.GetChangedObjects().Keys)
        {
            Singleton<PanelManager>.Instance.GetPanelCtrl(panelName, PanelLayer.Message).RestoreChangedObjects();
        }
        foreach (PuzzleCOData puzzle in Singleton<PuzzleDataStore>.Instance.GetPuzzleMap().Values)
        {
            ProjBasePanelCtrl panel = Singleton<PanelManager>.Instance.GetPanelCtrl(puzzle.PanelName, PanelLayer.Message);
            // Panels that are not found, or are not BasePzlPanelCtrl, keep their layout.
            if (panel != null && panel is BasePzlPanelCtrl puzzlePanel)
            {
                puzzlePanel.RestoreLayout();
            }
        }
    }
    public override void Show(bool show = true)
    {
        Singleton<AudioManager>.Instance.PlayBgm(GlobalVars.Path_Audio_Music01);
        // Every time the panel is shown, sound is unmuted and the 'on' button is displayed,
        // whatever the previous mute state.
        EnableSound();
        base.Show(show);
    }
    public override void Close(bool animate = true, bool isClickBg = false)
    {
        // A banner ad load is requested before each close, including the closes in StartNewGame
        // and ResumeGame.
        SingletonMono<BannerAdMgr>.Instance.LoadExpressBannerAd();
        base.Close(animate, isClickBg);
    }
}
