/*
 * Records Panel objects in a list. OpenPanel only constructs and records a panel; loading the
 * panel object is left to the Panel's own code. Close and CloseAll release panels and drop them
 * from the list.
 */
using System.Collections.Generic;

/// <summary>
/// 面板栈，管理打开的面板
/// </summary>
public class PanelStack : Singleton<PanelStack>
{
    //所有打开的面板
    List<Panel> panels = new List<Panel>();

    /// <summary>
    /// 创建并记录面板
    /// </summary>
    public T OpenPanel<T>() where T : Panel, new()
    {
        T panel = new T();
        panels.Add(panel);
        return panel;
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public void Close(Panel panel)
    {
        panel.Release();
        // The panel is released first, then forgotten. Remove only takes out the first matching
        // entry.
        panels.Remove(panel);
    }

    /// <summary>
    /// 关闭所有面板
    /// </summary>
    public void CloseAll()
    {
        foreach (var panel in panels)
        {
            panel.Release();
        }
        panels.Clear();
    }
}
