/*
 * Wraps a panel GameObject created through PanelManager on the Normal layer. A child button named
 * "btnClose", if present, calls Release, which hands the object back to PanelManager.DestroyPanel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 面板逻辑类，持有面板物体
/// </summary>
public class Panel
{
    protected GameObject panelObject;

    /// <summary>
    /// 加载面板，并绑定关闭按钮
    /// </summary>
    /// <param name="panelName">面板名</param>
    protected void LoadPanel(string panelName)
    {
        panelObject = Singleton<PanelManager>.Instance.CreatePanel(panelName, PanelLayer.Normal);
        Button btnClose = UnityExtensions.FindChildComponent<Button>(panelObject, "btnClose");
        // A panel without a btnClose child gets no close listener and must be released by other
        // code.
        if (btnClose)
        {
            btnClose.onClick.AddListener(OnCloseClicked);
        }
    }

    /// <summary>
    /// 释放面板物体
    /// </summary>
    public virtual void Release()
    {
        Singleton<PanelManager>.Instance.DestroyPanel(panelObject);
    }

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    protected virtual void OnCloseClicked()
    {
        Release();
    }
}
