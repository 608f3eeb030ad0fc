using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具栏：道具图标放入下一个空格（空格仍以 btnItem 开头命名）
/// </summary>
public class ItemPanelCtrl : ProjBasePanelCtrl
{
    private const string SlotPrefix = "btnItem";

    /// <summary>
    /// restore is true when the item comes back from the save, which already holds it.
    /// </summary>
    public void AddItem(ItemCOData item, bool restore)
    {
        var slots = UnityExtensions.FindChildComponentsByPrefix<Button>(transform, SlotPrefix);
        if (slots.Count == 0)
        {
            return;
        }
        Button slot = slots[0];
        Transform icon = slot.transform.GetChild(0);
        icon.gameObject.SetActive(true);
        icon.GetComponent<Image>().sprite = Singleton<ResourceLoader>.Instance.LoadResource<Sprite>(item.Icon);
        slot.name = item.Id;
        if (!restore)
        {
            GameData.AddItem(item.Id);
        }
    }
}
