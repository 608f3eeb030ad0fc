/*
 * Creates one persistent GameEngine object on the first Init, then initializes the panel manager
 * on every call.
 */
using UnityEngine;

/// <summary>
/// 引擎管理，驱动engine的开关，然后初始化所有系统
/// </summary>
public class EngineManager : Singleton<EngineManager>
{
    private GameObject m_GameEngine;

    public override void Init()
    {
        // The null check keeps repeated Init calls from creating a second engine object.
        if (m_GameEngine == null)
        {
            m_GameEngine = new GameObject("GameEngine");
            GameObject.DontDestroyOnLoad(m_GameEngine); // 保持管理器不会被删除
            m_GameEngine.AddComponent<GameEngine>();
        }

        Singleton<PanelManager>.Instance.Init();
    }
}
