/*
 * Fills the item info panel's name, description and icon from the item's PuzzleDataStore row, then
 * shows the panel. An unknown item id leaves the panel as it was.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具信息面板：显示道具的名字、描述和图标
/// </summary>
public class ItemInfoPanelCtrl : ProjBasePanelCtrl
{
    public void ShowItem(string itemId)
    {
        if (!Singleton<PuzzleDataStore>.Instance.TryGetItem(itemId, out ItemCOData item))
        {
            return;
        }
        FindChild<Text>("txtName").text = item.Name;
        FindChild<Text>("txtDesc").text = item.Desc;
        FindChild<Image>("imgIcon").sprite = Singleton<ResourceLoader>.Instance.LoadResource<Sprite>(item.Icon);
        Show(true);
    }
}
