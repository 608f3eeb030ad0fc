/// <summary>
/// 导航面板：特效播放期间显示阅读提示
/// </summary>
public class NavPanelCtrl : ProjBasePanelCtrl
{
}
