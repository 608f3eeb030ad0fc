/*
 * A ScriptableObject asset, created from the Create menu, that holds shared settings. The
 * reference resolution and tags are compile-time constants. Whether saving is enabled, the BGM
 * volume and the audio asset paths can be edited on the asset in the Inspector.
 */
using UnityEngine;

/// <summary>
/// 存储全局变量,需要对特定变量进行重用时, 记录至此以便修改
/// </summary>
[CreateAssetMenu]
public class GlobalVarsSO : ScriptableObject
{
    #region TAGs

    [Header("参考分辨率")]
    public const float RefWidth = 1080;
    public const float RefHeight = 1920;
    [Header("是否开启存档功能")]
    public bool enableSave;

    public const string Tag_UIRoot = "UIRoot";
    public const string Tag_Player = "Player";
    #endregion
    #region 全局属性设置
    [Header("--------------- 全局属性设置 ----------------")]
    [Range(0, 1)] [Header("背景音乐音量")]
    public float Volume_BGM = 0.9f;

    #endregion

    #region 资源加载路径

    [Header("--------------- 资源加载路径 ----------------")]
    [Header("声效路径:弹出面板")]
    public string Path_Audio_Popup = "Audio/SE/Popup";
    [Header("声效路径:关闭弹出面板")]
    public string Path_Audio_Close = "Audio/SE/Close";
    [Header("声效路径: 导航按钮")]
    public string Path_Audio_Se_Nav = "Audio/SE/btn_01";

    [Header("背景音乐路径: 起始")]
    public string Path_Audio_Music01 = "Audio/BGM/bgm_01";

    [Header("背景音乐路径: 游戏进行时")]
    public string Path_Audio_Music02 = "Audio/BGM/bgm_02";
    #endregion
}
