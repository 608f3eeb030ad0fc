using System.Collections.Generic;
using UnityEngine;

public enum PanelLayer
{
    Normal,
    Message,
}

/// <summary>
/// 面板管理：创建 UI 根节点和各层根节点，按名字登记面板
/// </summary>
public class PanelManager : Singleton<PanelManager>
{
    private const string PanelDir = "Prefabs/UI/";
    private GameObject uiRoot;
    private readonly Dictionary<PanelLayer, Transform> layerRoots = new Dictionary<PanelLayer, Transform>();
    private readonly Dictionary<string, ProjBasePanelCtrl> panels = new Dictionary<string, ProjBasePanelCtrl>();

    /// <summary>
    /// Creates every panel prefab in Prefabs/UI on the Message layer; a panel that is already there is
    /// not created again, so repeated calls do not double it.
    /// </summary>
    public override void Init()
    {
        GetUiRoot(PanelLayer.Message);
        foreach (GameObject prefab in Singleton<ResourceLoader>.Instance.LoadAllResources<GameObject>(PanelDir))
        {
            if (prefab.GetComponent<ProjBasePanelCtrl>() && !(panels.TryGetValue(prefab.name, out var ctrl) && ctrl))
            {
                CreatePanel(prefab.name, PanelLayer.Message);
            }
        }
    }

    public Transform GetUiRoot(PanelLayer layer)
    {
        if (uiRoot == null)
        {
            uiRoot = new GameObject(GlobalVarsSO.Tag_UIRoot, typeof(RectTransform));
            GameObject.DontDestroyOnLoad(uiRoot);
            layerRoots.Clear();
            foreach (PanelLayer item in System.Enum.GetValues(typeof(PanelLayer)))
            {
                var go = new GameObject(item.ToString(), typeof(RectTransform));
                go.transform.SetParent(uiRoot.transform, false);
                layerRoots[item] = go.transform;
            }
        }
        return layerRoots[layer];
    }

    public void AddPanel(GameObject panel)
    {
        panels[panel.name] = panel.GetComponent<ProjBasePanelCtrl>();
    }

    public void RemovePanelInstance(string panelName)
    {
        panels.Remove(panelName);
    }

    /// <summary>
    /// A fresh copy of the prefab Prefabs/UI/panelName on the layer's root; null when there is none.
    /// </summary>
    public GameObject CreatePanel(string panelName, PanelLayer layer)
    {
        GameObject prefab = Singleton<ResourceLoader>.Instance.LoadResource<GameObject>(PanelDir + panelName);
        if (!prefab)
        {
            Debug.LogWarning("面板不存在: " + panelName);
            return null;
        }
        return Object.Instantiate(prefab, GetUiRoot(layer), false);
    }

    public void DestroyPanel(GameObject panel)
    {
        Object.Destroy(panel);
    }

    /// <summary>
    /// The registered panel of that name, created from its prefab when it is not there yet.
    /// </summary>
    public ProjBasePanelCtrl GetPanelCtrl(string panelName, PanelLayer layer)
    {
        if (string.IsNullOrEmpty(panelName))
        {
            return null;
        }
        if (!panels.TryGetValue(panelName, out var ctrl) || ctrl == null)
        {
            var go = CreatePanel(panelName, layer);
            ctrl = go ? go.GetComponent<ProjBasePanelCtrl>() : null;
        }
        return ctrl;
    }

    public T GetPanelCtrl<T>(PanelLayer layer) where T : ProjBasePanelCtrl
    {
        return GetPanelCtrl(BasePanelCtrl.GetPanelName<T>(), layer) as T;
    }
}
