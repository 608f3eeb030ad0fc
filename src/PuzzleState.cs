using UnityEngine.UI;

/// <summary>
/// 解谜状态：已输入的答案、最近按下的按钮、按钮的值（存于 GameData）
/// </summary>
public class PuzzleState : Singleton<PuzzleState>
{
    public string TypedAnswer = "";
    public Button LastButton;
    public Button PreviousButton;
    /// <summary>
    /// The puzzle pressed last; the typed answer belongs to it.
    /// </summary>
    public BasePzlPanelCtrl LastPanel;

    public int GetButtonValue(string key, int initValue)
    {
        return GameData.GetBtnValues(true).TryGetValue(key, out int value) ? value : initValue;
    }

    public void SetButtonValue(string key, int value)
    {
        GameData.GetBtnValues(true)[key] = value;
        GameData.SaveBtnValues();
    }

    public void Clear()
    {
        TypedAnswer = "";
        LastButton = null;
        PreviousButton = null;
    }

    /// <summary>
    /// The phase is passed; passing the last one solves the puzzle.
    /// </summary>
    public void Right(int phase, Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle)
    {
        puzzle.CurrPhase = phase + 1;
        if (phase < puzzle.PhaseNum)
        {
            return;
        }
        GameData.AddSolvedPuzzle(puzzle.Id);
        PuzzleUtil.DisableButtons(panel, puzzle);
        Singleton<AudioManager>.Instance.PlaySe(puzzle.RightSound);
        if (!puzzle.KeepOpen)
        {
            panel.Close(true, false);
        }
    }

    public void Wrong(int phase, Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle)
    {
        Singleton<AudioManager>.Instance.PlaySe(puzzle.WrongSound);
    }
}
