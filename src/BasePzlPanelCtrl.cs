/*
 * Binds each button of a puzzle panel, whose name is its puzzle id in PuzzleDataStore, to the
 * press method of the handler for the puzzle's type: LinePuzzleHandler for LineConnect, and
 * SequencePuzzleHandler for every other type. A press first resets the handler when PuzzleState's
 * last panel is another one, then counts the click and calls the press method. RestoreLayout
 * redraws the panel from saved state. A solved puzzle gets its solved layout through PuzzleUtil.
 * Otherwise each button shows its stored value, or its InitValue when none is saved.
 */
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 谜题面板：面板名即谜题 Id，把谜题的按钮交给该类型的处理器
/// </summary>
public class BasePzlPanelCtrl : ProjBasePanelCtrl
{
    private IPuzzleHandler handler;

    public override void Start()
    {
        base.Start();
        // A panel name with no puzzle row leaves its buttons without any listeners.
        if (!Singleton<PuzzleDataStore>.Instance.TryGetPuzzle(name, out PuzzleCOData puzzle))
        {
            return;
        }
        System.Action<Button, BasePzlPanelCtrl, PuzzleCOData, PuzzleBtnCOData> press;
        if (puzzle.PzlType == PzlType.LineConnect)
        {
            handler = Singleton<LinePuzzleHandler>.Instance;
            press = Singleton<LinePuzzleHandler>.Instance.HandleButtonPress;
        }
        else
        {
            handler = Singleton<SequencePuzzleHandler>.Instance;
            press = Singleton<SequencePuzzleHandler>.Instance.HandleButtonClick;
        }
        Singleton<PuzzleDataStore>.Instance.GetPuzzleBtnsByPuzzle(name, out List<PuzzleBtnCOData> buttons);
        foreach (PuzzleBtnCOData btnData in buttons)
        {
            Button button = FindChild<Button>(btnData.BtnName);
            UnityExtensions.ReplaceListener(button.onClick, () =>
            {
                // Every puzzle types into the one PuzzleState, so a press on another puzzle starts afresh.
                if (Singleton<PuzzleState>.Instance.LastPanel != this)
                {
                    handler.ResetState(this);
                    Singleton<PuzzleState>.Instance.LastPanel = this;
                }
                // The click is counted before the press, so the handler already sees this press in
                // ClickCount.
                btnData.ClickCount++;
                press(button, this, puzzle, btnData);
            });
        }
    }

    /// <summary>
    /// A solved puzzle is shown in its solved layout, an unsolved one with each button at its saved value.
    /// </summary>
    public void RestoreLayout()
    {
        if (PuzzleUtil.IsSolved(name))
        {
            PuzzleUtil.ApplyPuzzleType(this, name);
            return;
        }
        Singleton<PuzzleDataStore>.Instance.GetPuzzleBtnsByPuzzle(name, out List<PuzzleBtnCOData> buttons);
        foreach (PuzzleBtnCOData btnData in buttons)
        {
            int value = Singleton<PuzzleState>.Instance.GetButtonValue(GameHelpers.JoinUnderscore(btnData.PanelName, btnData.BtnName), btnData.InitValue);
            PuzzleUtil.ApplyButtonVisual(FindChild<Button>(btnData.BtnName), value, btnData.ValueRange, btnData.SpriteDir, btnData.Sprites);
        }
    }
}
