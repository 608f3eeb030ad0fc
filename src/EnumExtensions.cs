/*
 * PzlType holds the string codes that PuzzleUtil.ApplyPuzzleType compares against a puzzle's
 * PzlType. CheckOnly has no branch there, so such puzzles get no layout applied. The extensions
 * turn enums into their integer, or that integer as a decimal string, for matching config fields
 * such as ValueLoopType.
 */
using System;
using UnityEngine;

[Serializable]
public class PzlType
{
    /// <summary>
    /// 各个位置值一致解锁玩法（如刚体和吸球）
    /// </summary>
    public const string ValueCombination = "101";

    /// <summary>
    /// 使用道具数字交换值玩法（text内容交换）
    /// </summary>
    public const string SwapValue = "102";

    /// <summary>
    /// 九宫格刚体图片转换解锁玩法，刚体图片按顺序在目标图层显示
    /// </summary>
    public const string RotateValue = "103";
    /// <summary>
    /// 可旋转九宫格2，比如转动就跳动,而图片不旋转,通过布尔Bool05标志
    /// </summary>
    public const string RotateValue2 = "103-2";

    /// <summary>检查是否包含某Key值，比如检查key101是否完成</summary>
    public const string CheckOnly = "104";

    /// <summary>按顺序点击解锁 1 2 3 4 5 ;多个值用逗号分隔 </summary>
    public const string OrderClick = "201";

    /// <summary>线段连接解锁玩法 </summary>
    public const string LineConnect = "202";

    /// <summary>
    /// 按顺序点击解锁，且切换图片
    /// </summary>
    public const string OrderClickASwitchValue = "203";
}

public static class EnumExtensions
{
    public static string ToConfigKey(this PuzzleMode mode)
    {
        // A member whose value is 2 becomes "2".
        return Convert.ToInt32(mode).ToString();
    }
    public static int ToInt(this ItemType type)
    {
        return Convert.ToInt32(type);
    }
}
