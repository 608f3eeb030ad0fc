/*
 * Parses target strings found in commands and builds keys. ResolveTarget and SplitPath share one
 * format: empty means the current target, "name" means a child of the current panel, and
 * "Panel.Element" means an element on a named panel in the Message layer. The two id getters read
 * the related objects of configured items from PuzzleDataStore.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 命令参数分析帮助类
/// </summary>

public class GameHelpers
{
    public static void ResolveTarget(ProjBasePanelCtrl thisPanel, Button btnSender, string param, out ProjBasePanelCtrl triggerPanel, out Transform triggerTrans)
    {
        // param must not be null, because Trim is called on it.
        param = param.Trim();
        triggerPanel = thisPanel;
        triggerTrans = null;
        if (btnSender)
        {
            // With an empty param, the sending button itself is the target.
            triggerTrans = btnSender.transform;
        }
        if (string.IsNullOrEmpty(param))
        {
            return;
        }
		
        if (!param.Contains("."))
        {
            triggerTrans = triggerPanel.FindChild<Transform>(param);
            return;
        }
        else
        {
            // Only the first two segments are used, so "Inv.btn.x" resolves to panel "Inv" and
            // element "btn".
            var arr = param.Split('.');
            var staticPanelName = arr[0];
            var staticElmName = arr[1];
            triggerPanel = Singleton<PanelManager>.Instance.GetPanelCtrl(staticPanelName, PanelLayer.Message);
            triggerTrans = triggerPanel.FindChild<Transform>(staticElmName);
            return;
        }
    }

    public static string NormalizeKey(string goName)
    {
        // Removes parentheses and all whitespace, so "Door (1)" becomes "Door1".
        return System.Text.RegularExpressions.Regex.Replace(goName.Replace("(", "")
            .Replace(")", "").Trim(), @"\s", "");
    }

    #region 字符查找/分割/转换

    /// <summary>
    /// 获取目标路径格式: GoPath.GoName   路径.Go名字
    /// </summary>
    public static void SplitPath(string thisPanelName, string thisGoName, string path, out string triggerPanelName, out string triggerGoName)
    {
        // Follows the same rules as ResolveTarget but returns names only, without any lookup.
        path = path.Trim();
        triggerPanelName = thisPanelName;
        triggerGoName = thisGoName;
        if (string.IsNullOrEmpty(path))
        {
            return;
        }

        if (!path.Contains("."))
        {
            triggerGoName = path;
            return;
        }
        else
        {
            var arr = path.Split('.');
            triggerPanelName = arr[0];
            triggerGoName = arr[1];
            return;
        }
    }

    public static string[] GetStartItemIds()
    {
        // item comes from the lookup's out parameter; if the lookup leaves it null, the next line
        // throws.
        Singleton<PuzzleDataStore>.Instance.TryGetItem(Singleton<ConstDT>.Instance.luiItem, out ItemCOData item);
        return item.RelatedObjs;
    }

    public static string[] GetAlternateItemIds()
    {
        Singleton<PuzzleDataStore>.Instance.TryGetItem(Singleton<ConstDT>.Instance.asmbItem, out ItemCOData item);
        return item.RelatedObjs;
    }
    /// <summary>
    /// 返回 : readedLuiId + "_" + path
    /// </summary>
    public static string JoinUnderscore(string readedLuiId, string path)
    {
        // For example, ("L1", "door") gives "L1_door".
        return readedLuiId + "_" + path;
    }

    public static string JoinDot(string staticPanelName, string varName)
    {
        return staticPanelName + "." + varName;
    }

    #endregion

    
    
}
