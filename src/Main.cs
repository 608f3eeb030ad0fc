/*
 * Awake loads GlobalVarsSO from Resources into a static field. Start then initialises the engine
 * and audio managers and shows the enter panel on the Message layer.
 */
using UnityEngine;

/// <summary>
/// 启动脚本：挂在启动场景的物体上，持有全局变量并启动游戏
/// </summary>
public class Main : MonoBehaviour
{
    public static GlobalVarsSO GlobalVars;

    private void Awake()
    {
        GlobalVars = Resources.Load<GlobalVarsSO>("GlobalVars");
    }

    private void Start()
    {
        Singleton<EngineManager>.Instance.Init();
        Singleton<AudioManager>.Instance.Init();
        Singleton<PanelManager>.Instance.GetPanelCtrl<EnterPanelCtrl>(PanelLayer.Message).Show(true);
    }
}
