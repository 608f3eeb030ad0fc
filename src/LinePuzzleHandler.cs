/*
 * Handles the draw-a-line puzzle: each pressed grid button appends its InitValue to the shared
 * typed answer and extends a LineRenderer through the pressed buttons. A press is accepted only if
 * it is neither the last nor the one before it and lies among the eight grid neighbours of the
 * last pressed button. Unless the puzzle uses ManualCheck, every accepted press is checked. A
 * match reports Right and clears state but leaves the line drawn, while an answer at least as long
 * that differs erases the line and reports Wrong.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LinePuzzleHandler : Singleton<LinePuzzleHandler>, IPuzzleHandler
{
    private PuzzleState state;
    private LineRenderer lineRenderer;
    /// <summary>
    /// Positions of the accepted presses in order, copied to the LineRenderer on each press.
    /// </summary>
    private List<Vector3> linePoints = new List<Vector3>(9);
    public override void Init()
    {
        state = Singleton<PuzzleState>.Instance;
    }
    public void HandleButtonPress(Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle, PuzzleBtnCOData btnData)
    {
        int phase = btnData.Phase;
        bool skipCheck = puzzle.ManualCheck;
        if (state.LastButton == button)
        {
            return;
        }
        // Rejecting the button pressed before the last stops the line from turning straight back
        // on itself.
        if (state.PreviousButton == button)
        {
            return;
        }
        if (!IsAdjacentToLast(puzzle, btnData))
        {
            return;
        }
        state.TypedAnswer += btnData.InitValue;
        AddLinePoint(button);
        // This shift must come after the adjacency check, because that check reads the current
        // last button from state.LastButton.
        state.PreviousButton = state.LastButton;
        state.LastButton = button;
        if (!skipCheck)
        {
            ConfirmPuzzleStep(phase, button, panel, puzzle);
        }
    }
    /// <summary>
    /// 判断点击按钮是否在上一个按钮周围
    /// </summary>
    private bool IsAdjacentToLast(PuzzleCOData puzzle, PuzzleBtnCOData btnData)
    {
        if (!state.LastButton)
        {
            // The first press of a sequence can start on any button.
            return true;
        }
        int value = btnData.InitValue;
        string key = GameHelpers.JoinUnderscore(btnData.PanelName, state.LastButton.name);
        Singleton<PuzzleDataStore>.Instance.TryGetPuzzleBtn(key, out var lastBtn);
        // For example, ValueRange 1..9 with 3 per row and last value 5 gives "12346789", so any
        // value except 5 is accepted; last value 1 gives "245".
        string neighbours = PuzzleUtil.BuildSequenceString(lastBtn.InitValue, puzzle.ValueRange, puzzle.CountsPerRow);
        if (string.IsNullOrEmpty(neighbours))
        {
            return false;
        }
        if (neighbours.Contains(value.ToString()))
        {
            return true;
        }
        return false;
    }
    private void AddLinePoint(Button button)
    {
        if (!lineRenderer)
        {
            // Found lazily from the button's parents and cached for later presses.
            lineRenderer = button.transform.GetComponentInParent<LineRenderer>();
            lineRenderer.widthMultiplier = 50f;
        }
        linePoints.Add(button.transform.position);
        lineRenderer.positionCount = linePoints.Count;
        lineRenderer.SetPositions(linePoints.ToArray());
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
        // A shorter answer is still in progress and counts as neither right nor wrong.
        if (state.TypedAnswer.Length < answer.Length)
        {
            return false;
        }
        if (!(state.TypedAnswer == answer))
        {
            ResetPuzzle();
            wrong = true;
            return false;
        }
        return true;
    }
    public void ResetPuzzle(BasePzlPanelCtrl panel = null)
    {
        state.TypedAnswer = "";
        state.LastButton = null;
        state.PreviousButton = null;
        linePoints.Clear();
        if (!lineRenderer)
        {
            return;
        }
        lineRenderer.positionCount = 0;
    }
    public void ResetState(BasePzlPanelCtrl panel = null)
    {
        state.TypedAnswer = "";
        state.LastButton = null;
        state.PreviousButton = null;
        // Unlike ResetPuzzle, this leaves the LineRenderer's positions in place, so the solved
        // line stays visible.
        linePoints.Clear();
    }
}
