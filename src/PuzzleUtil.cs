/*
 * Static helpers shared by the puzzle handlers and panels. One group treats a puzzle's ValueRange
 * as a row-major grid: it lists the values around a cell for the line puzzle and steps a button's
 * value according to its loop mode for the sequence puzzle. Another group shows a button's value
 * by loading a sprite or turning its first child. ApplyPuzzleType picks a layout by PzlType and
 * either sets every button of the puzzle to its RightValue or redraws the line for a line puzzle,
 * then disables the buttons.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class PuzzleUtil
{
    /// <summary>
    /// Returns the values of up to eight grid cells around value, concatenated as digits in the
    /// order top-left, top, top-right, left, right, bottom-left, bottom, bottom-right.
    /// </summary>
    public static string BuildSequenceString(int value, int[] values, int columns)
    {
        var result = new StringBuilder("");
        int count = values.Length;
        // An empty range, zero columns or a single row (columns >= count) yields an empty string,
        // which the line puzzle treats as having no neighbour.
        if (count == 0 || columns == 0 || columns >= count)
        {
            return "";
        }
        int cur = FindIndex(value, values); // 当前按钮索引
        var adjacentIdxs = GetNeighbourIndices(cur, columns, count); // 当前按钮周围的数字索引

        foreach (var k in adjacentIdxs)
        {
            // Skips the -1 entries that mark cells outside the grid.
            if (k >= 0 && k < count)
            {
                result.Append(values[k]);
            }
        }
        return result.ToString();
    }
    /// <summary>
    /// 获取值的索引
    /// </summary>
    public static int FindIndex(int value, int[] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            if (value == values[i])
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// 以当前索引为中心，获取周围8个索引
    /// </summary>
    public static int[] GetNeighbourIndices(int index, int columns, int count)
    {
        int cur_row = index / columns; // 前一个行索引
        int cur_col = index % columns; // 前一个列索引
        // Integer division, so cells in an incomplete last row are never returned as neighbours;
        // for example, count 10 with 3 columns gives 3 rows.
        int row = count / columns;

        // Eight slots in the order of the diagram below, with the centre left out.
        int[] result = new int[8];
        #region 解释
        //00 01 02
        //10 CU 12
        //20 21 22
        #endregion

        #region 以上面九宫格为例 , 找出左上角方块的索引

        // 找到行索引
        int rowIdx = cur_row - 1; // 行索引在当前索引行 的上一行
        // 找到列索引
        int colIdx = cur_col - 1; // 列索引在当前索引列 的左边一列

        // For index 4 in a 3x3 grid, cur_row 1 and cur_col 1 give (0,0), so result[0] is 0.
        result[0] = ToGridIndex(rowIdx, colIdx, columns, row);

        #endregion


        rowIdx = cur_row - 1; // 行索引在当前索引行 的上一行
        colIdx = cur_col; // 列索引在当前索引列 的同一列
        result[1] = ToGridIndex(rowIdx, colIdx, columns, row);


        rowIdx = cur_row - 1; // 行索引在当前索引行 的上一行
        colIdx = cur_col + 1; // 列索引在当前索引列 的右边一列
        result[2] = ToGridIndex(rowIdx, colIdx, columns, row);


        rowIdx = cur_row; // 行索引在相同的行上
        colIdx = cur_col - 1; // 列索引在当前索引列 的左边一列
        result[3] = ToGridIndex(rowIdx, colIdx, columns, row);


        // right
        rowIdx = cur_row; // 行索引在相同的行上
        colIdx = cur_col + 1; // 列索引在当前索引列 的右边列
        result[4] = ToGridIndex(rowIdx, colIdx, columns, row);

        #region bottom
        rowIdx = cur_row + 1; // 行索引在当前索引行 的下一行
        colIdx = cur_col - 1; // 列索引在当前索引列 的左边一列
        result[5] = ToGridIndex(rowIdx, colIdx, columns, row);

        rowIdx = cur_row + 1; // 行索引在当前索引行 的下一行
        colIdx = cur_col; // 列索引在当前索引列 的同一列
        result[6] = ToGridIndex(rowIdx, colIdx, columns, row);

        rowIdx = cur_row + 1; // 行索引在当前索引行 的下一行
        colIdx = cur_col + 1; // 列索引在当前索引列 的右边一列
        // For index 0 in a 3x3 grid the slots end up as -1,-1,-1,-1,1,-1,3,4.
        result[7] = ToGridIndex(rowIdx, colIdx, columns, row);
        #endregion

        return result;
    }

    /// <summary>
    /// Maps an in-range row and column to a row-major index (row 2, column 1 with 3 columns gives
    /// 7); any off-grid position gives -1.
    /// </summary>
    private static int ToGridIndex(int rowIdx, int colIdx, int columns, int rows)
    {
        if (rowIdx >= 0 && rowIdx < rows && colIdx >= 0 && colIdx < columns)
        {
            return rowIdx * columns + colIdx;
        }
        else
        {
            return -1;
        }
    }

    public static void ApplyButtonVisual(Button button, int value, int[] values, string spritePath, string[] spriteNames, string puzzleType = "")
    {
        int curIndex = FindIndex(value, values);
        if (!string.IsNullOrEmpty(puzzleType))
        {
            // Rotation types show a value by turning the button's first child instead of changing
            // its sprite.
            if (puzzleType == PzlType.RotateValue || puzzleType == PzlType.RotateValue2) // 旋转九宫格内的刚体2
            {
                float angle = 360f / values.Length; // 圆周360 / 刚体个数
                // Each step turns clockwise by 360 / count degrees; 4 values and index 2 give z =
                // -180.
                button.transform.GetChild(0).eulerAngles = new Vector3(0f, 0f, -angle * curIndex);
                return;
            }
        }
        // An index of -1 from a missing value is ignored by SetButtonSprite's range check.
        SetButtonSprite(button, curIndex, spritePath, spriteNames);

    }

    public static void SetButtonSprite(Button button, int index, string spritePath, string[] spriteNames)
    {
        if (index < 0 || index >= spriteNames.Length)
        {
            return;
        }
        // Plain concatenation; no separator is inserted between spritePath and the sprite name.
        string path = spritePath + spriteNames[index];
        Sprite sprite = Singleton<ResourceLoader>.Instance.LoadResource<Sprite>(path);
        button.GetComponent<Image>().sprite = sprite;
    }
    /// <summary>
    /// newValue receives the next value and newIndex its position in values. Returns false if value
    /// is not in values or the mode is unknown, and the caller then ignores the click.
    /// </summary>
    public static bool AdvanceIndex(int value, int[] values, ref int newValue, ref int newIndex, string mode, ref bool isBackward, int clickCount)
    {
        // isBackward is read and flipped through ref so the caller can keep the ping-pong
        // direction between clicks; clickCount matters only in PingPong_Ring.
        for (int i = 0; i < values.Length; i++)
        {
            if (value == values[i])
            {
                // mode is compared with the enum's numeric string from ToConfigKey, so the config
                // must store the number.
                if (mode == EnumExtensions.ToConfigKey(PuzzleMode.Once))
                {
                    if (i == values.Length - 1)
                    {
                        // Once stops at the end: the last value returns itself together with the
                        // last index.
                        newValue = value;
                        newIndex = i;
                    }
                    else
                    {
                        newValue = values[i + 1];
                        newIndex = i + 1;
                    }
                }
                else if (mode == EnumExtensions.ToConfigKey(PuzzleMode.Loop))
                {
                    if (i == values.Length - 1)
                    {
                        // Loop wraps from the last value back to the first.
                        newValue = values[0];
                        newIndex = 0;
                    }
                    else
                    {
                        newValue = values[i + 1];
                        newIndex = i + 1;
                    }
                }
                else if(mode == EnumExtensions.ToConfigKey(PuzzleMode.PingPong_Ring))
                {
                    if (!isBackward)
                    {
                        if (i == 0)
                        {
                            // Ring forward on [a,b,c]: a goes to b while clickCount < 3, and later
                            // clicks on a jump to c and turn backward; from c it wraps to a.
                            if(clickCount < values.Length)
                            {
                                newValue = values[1];
                                newIndex = 1;

                            }
                            else
                            {
                                newValue = values[values.Length-1];
                                newIndex = values.Length - 1;
                                isBackward = !isBackward;
                            }
                        }
                        else if (i == values.Length - 1)//如果点击到最后一个
                        {
                            newValue = values[0];
                            newIndex = 0;
                        }
                        else
                        {
                            newValue = values[i + 1];
                            newIndex = i + 1;
                        }
                    }
                    else
                    {
                        // Ring backward steps down and, on reaching the first value, goes to the
                        // second and turns forward again; reading values[1] needs at least two
                        // values.
                        if (i == 0)
                        {
                            newValue = values[1];
                            newIndex = 1;
                            isBackward = !isBackward;
                        }
                        else
                        {
                            newValue = values[i-1];
                            newIndex = i - 1;
                        }
                    }
                }
                else if (mode == EnumExtensions.ToConfigKey(PuzzleMode.PingPong_Line))
                {
                    if (!isBackward)
                    {
                        // Line ping-pong on [1,2,3] runs 1,2,3,2,1,2, flipping direction at each
                        // end.
                        if (i == values.Length - 1)
                        {
                            newIndex = values.Length - 2;
                            newValue = values[newIndex];
                            isBackward = !isBackward;
                        }
                        else
                        {
                            newValue = values[i + 1];
                            newIndex = i + 1;
                        }
                    }
                    else
                    {
                        if (i == 0)
                        {
                            newIndex = 1;
                            newValue = values[newIndex];
                            isBackward = !isBackward;
                        }
                        else
                        {
                            newValue = values[i - 1];
                            newIndex = i - 1;
                        }
                    }
                }
                else // 如果不在配置类型内
                {
                    return false;
                }
                return true;
            }
        }
        // Reached only when value is not in values.
        return false;
    }

    public static void ApplyPuzzleType(BasePzlPanelCtrl panel, string puzzleId)
    {
        // Unknown puzzle ids leave the panel untouched.
        if (!Singleton<PuzzleDataStore>.Instance.TryGetPuzzle(puzzleId, out PuzzleCOData puzzle))
        {
            return;
        }
        // Each branch returns after applying, so only one layout runs; every type except
        // LineConnect ends in ApplyAllButtons.
        var type = puzzle.PzlType;
        if (type == PzlType.ValueCombination)
        {
            ApplyValueCombination(panel, puzzle);
            return;
        }
        if (type == PzlType.SwapValue)
        {
            ApplySwapValue(panel, puzzle);
            return;
        }
        if (type == PzlType.RotateValue)
        {
            ApplyRotateValue(panel, puzzle);
            return;
        }
        if (type == PzlType.RotateValue2)
        {
            ApplyRotateValue2(panel, puzzle);
            return;
        }
        if (type == PzlType.OrderClick)
        {
            ApplyOrderClick(panel, puzzle);
            return;
        }
        if (type == PzlType.LineConnect)
        {
            ApplyLineConnect(panel, puzzle);
            return;
        }
        if (type == PzlType.OrderClickASwitchValue)
        {
            ApplyOrderClickSwitch(panel, puzzle);
            return;
        }
    }

    #region ApplyLineConnect || ApplyOrderClickSwitch || ApplyOrderClick
    private static void ApplyLineConnect(BasePzlPanelCtrl panel, PuzzleCOData puzzle)
    {
        // Draws a line through all of the puzzle's buttons in the order the data store lists them,
        // at the same width the line handler uses, and disables each button.
        List<Vector3> points = new List<Vector3>(9);
        LineRenderer line = panel.transform.GetComponentInChildren<LineRenderer>();
        line.widthMultiplier = 50f;
        Singleton<PuzzleDataStore>.Instance.GetPuzzleBtnsByPuzzle(puzzle.Id, out List<PuzzleBtnCOData> buttons);
        for (int i = 0; i < buttons.Count; i++)
        {
            PuzzleBtnCOData btnData = buttons[i];
            var button = panel.FindChild<Button>(btnData.BtnName);
            points.Add(button.transform.position);
            button.interactable = false;
        }
        line.positionCount = points.Count;
        line.SetPositions(points.ToArray());
    }

    private static void ApplyOrderClick(BasePzlPanelCtrl panel, PuzzleCOData puzzle)
    {
        // Order-click puzzles get no visual change, because ApplyAllButtons only disables their
        // buttons.
        ApplyAllButtons(panel, puzzle);
    }
    private static void ApplyOrderClickSwitch(BasePzlPanelCtrl panel, PuzzleCOData puzzle)
    {
        ApplyAllButtons(panel, puzzle);
    }

    private static void ApplyRotateValue(BasePzlPanelCtrl panel, PuzzleCOData puzzle)
    {
        ApplyAllButtons(panel, puzzle);
    }

    /// <summary>
    /// 旋转九宫格2
    /// </summary>
    private static void ApplyRotateValue2(BasePzlPanelCtrl panel, PuzzleCOData puzzle)
    {
        ApplyAllButtons(panel, puzzle);
    }

    private static void ApplySwapValue(BasePzlPanelCtrl panel, PuzzleCOData puzzle)
    {
        ApplyAllButtons(panel, puzzle);
    }

    private static void ApplyValueCombination(BasePzlPanelCtrl panel, PuzzleCOData puzzle)
    {
        ApplyAllButtons(panel, puzzle);
    }

    public static void ApplyAllButtons(BasePzlPanelCtrl panel, PuzzleCOData puzzle)
    {
        string[] sprites = puzzle.Sprites;
        string dir = puzzle.SpriteDir;
        int[] values = puzzle.ValueRange;
        var type = puzzle.PzlType;
        Singleton<PuzzleDataStore>.Instance.GetPuzzleBtnsByPuzzle(puzzle.Id, out List<PuzzleBtnCOData> list);
        for (int i = 0; i < list.Count; i++)
        {
            PuzzleBtnCOData puzzleBtnCoData = list[i];
            // A button's own ValueRange and Sprites take precedence over the puzzle's when they
            // are non-empty.
            if (puzzleBtnCoData.ValueRange.Length != 0)
            {
                values = puzzleBtnCoData.ValueRange;
            }
            if (puzzleBtnCoData.Sprites.Length != 0)
            {
                dir = puzzleBtnCoData.SpriteDir;
                sprites = puzzleBtnCoData.Sprites;
            }
            // 某个按钮的索引（0、1、2）
            int value = puzzleBtnCoData.RightValue;
            var btn = panel.FindChild<Button>(puzzleBtnCoData.BtnName);
            // Order-click buttons keep their current look; every other type shows RightValue
            // through a sprite or a rotation.
            if (type != PzlType.OrderClick)
            { 
                // 根据方向 更换图片
                ApplyButtonVisual(btn, value, values, dir, sprites, type);

                // 带其他属性的旋转玩法
                if (type == PzlType.RotateValue2)
                {
                    // 某个按钮的索引
                    ApplyOffset(panel, btn, puzzleBtnCoData.ViewObj, puzzleBtnCoData.MoveDistance, puzzleBtnCoData.RightValue);
                }
            }
            // Every button ends up non-interactable, whichever branch ran.
            btn.interactable = false;
        }
    }


    /// <summary>
    /// Moves the target by offset[0], offset[1] once per step, so offset [10, 0] with 3 steps adds
    /// 30 to x; a missing target or fewer than two offsets changes nothing.
    /// </summary>
    private static void ApplyOffset(BasePzlPanelCtrl panel, Button button, string targetName, float[] offset, int steps)
    {
        Transform transform = panel.FindChild<Transform>(targetName);
        if (!transform)
        {
            return;
        }
        if (offset.Length < 2)
        {
            return;
        }
        transform.localPosition += new Vector3(offset[0], offset[1], 0f) * steps;
    }

    /// <summary>
    /// True when GameData's solved list contains the id.
    /// </summary>
    internal static bool IsSolved(string id)
    {
        return GameData.GetSolvedPuzzles().Contains(id);
    }
    #endregion ApplyLineConnect

    /// <summary>
    /// Disables the puzzle's buttons without changing how they look.
    /// </summary>
    public static void DisableButtons(ProjBasePanelCtrl panel, PuzzleCOData puzzle)
    {
        Singleton<PuzzleDataStore>.Instance.GetPuzzleBtnsByPuzzle(puzzle.Id, out List<PuzzleBtnCOData> buttons);
        foreach (PuzzleBtnCOData btnData in buttons)
        {
            panel.FindChild<Button>(btnData.BtnName).interactable = false;
        }
    }
}
