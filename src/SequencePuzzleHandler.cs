/*
 * Handles puzzles where each click steps a button through its ValueRange according to the button's
 * loop mode. The button's current value lives in the shared PuzzleState under a panel_button key.
 * Each step stores the new value, appends it to the typed answer and swaps the sprite. Unless
 * ManualCheck is set, a full-length match reports Right and clears state, while a mismatch reloads
 * every button to its InitValue before reporting Wrong.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SequencePuzzleHandler : Singleton<SequencePuzzleHandler>, IPuzzleHandler
{
    private PuzzleState state;
    public override void Init()
    {
        state = Singleton<PuzzleState>.Instance;
    }

    public void HandleButtonClick(Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle, PuzzleBtnCOData btnData)
    {
        string key = GameHelpers.JoinUnderscore(panel.name, button.name);
        // The button's current value is kept in state under "panel_button", with the configured
        // btnData.InitValue as its starting value.
        int value = state.GetButtonValue(key, btnData.InitValue);
        int newIndex = 0;
        int newValue = 0;
        int[] values = btnData.ValueRange;
        string mode = btnData.ValueLoopType;
        int phase = btnData.Phase;
        bool skipCheck = puzzle.ManualCheck;
        // IsBackward is passed by ref, so the ping-pong direction is stored on btnData between
        // clicks.
        if (!PuzzleUtil.AdvanceIndex(value, values, ref newValue, ref newIndex, mode, ref btnData.IsBackward, btnData.ClickCount))
        {
            return;
        }
        // In Once mode a button already on its last value reports itself again, so that click is
        // ignored and nothing is appended; a step onto the last value still counts, because
        // newValue differs from value.
        if (btnData.ValueLoopType == PuzzleMode.Once.ToConfigKey() && newValue == value && newIndex == values.Length - 1)
        {
            return;
        }
        state.SetButtonValue(key, newValue);
        state.TypedAnswer += newValue;
        PuzzleUtil.SetButtonSprite(button, newIndex, btnData.SpriteDir, btnData.Sprites);
        if (!skipCheck)
        {
            ConfirmPuzzleStep(phase, button, panel, puzzle);
        }
    }
    public void ConfirmPuzzleStep(int phase, Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle)
    {
        if (CheckResult(puzzle, out bool wrong))
        {
            state.Right(phase, button, panel, puzzle);
            ResetState();
        }
        else if (wrong)
        {
            state.Wrong(phase, button, panel, puzzle);
        }
    }
    public bool CheckResult(PuzzleCOData puzzle, out bool wrong)
    {
        return CompareResult(puzzle.Id, puzzle.Answer, puzzle.RightTip, puzzle.WrongTip, out wrong);
    }
    private bool CompareResult(string puzzleId, string answer, string rightTip, string wrongTip, out bool wrong)
    {
        wrong = false;
        if (state.TypedAnswer.Length < answer.Length)
        {
            return false;
        }
        if (!(state.TypedAnswer == answer))
        {
            LoadSequence(puzzleId);
            wrong = true;
            return false;
        }
        return true;
    }
    public void LoadSequence(string puzzleId)
    {
        state.Clear();
        Singleton<PuzzleDataStore>.Instance.GetPuzzleBtnsByPuzzle(puzzleId, out List<PuzzleBtnCOData> buttons);
        for (int i = 0; i < buttons.Count; i++)
        {
            PuzzleBtnCOData btnData = buttons[i];
            int value = btnData.InitValue;
            // This key must match HandleButtonClick's panel.name_button.name, so PanelName and
            // BtnName have to equal the scene object names.
            string key = GameHelpers.JoinUnderscore(btnData.PanelName, btnData.BtnName);
            state.SetButtonValue(key, value);
            // No puzzle type is passed, so this always resets by sprite, even for rotation
            // puzzles.
            PuzzleUtil.ApplyButtonVisual(Singleton<PanelManager>.Instance.GetPanelCtrl(btnData.PanelName, PanelLayer.Message).FindChild<Button>(btnData.BtnName), value, btnData.ValueRange, btnData.SpriteDir, btnData.Sprites);
        }
    }
    public void ResetPuzzle(BasePzlPanelCtrl panel)
    {
        // Uses the panel's name as the puzzle id, so the two must be the same.
        LoadSequence(panel.name);
    }
    public void ResetState(BasePzlPanelCtrl panel = null)
    {
        // Clears state only; the button sprites keep showing their current values.
        state.Clear();
    }
}
