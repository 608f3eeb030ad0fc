/*
 * Manages a row of clue slots. At start it collects every child button whose name carries the clue
 * prefix, hides each slot's icon and zeroes its click count. SetClueItem fills the first slot that
 * still has a prefixed name with a clue's icon and renames that button to the item id, which marks
 * the slot as used. Clicking a filled slot once selects it by swapping its sprite for ItemBg, and
 * clicking it again opens the item info panel for that id. Clicking a different slot first
 * restores the old selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CluePanelCtrl : ProjBasePanelCtrl
{
    private readonly string clueButtonPrefix = "btnClue";
    public Button[] btnItems;
    /// <summary>
    /// Per-slot click tally: 1 means selected, 2 or more shows the info panel, and Deselect resets
    /// it to 0.
    /// </summary>
    private Dictionary<Button, int> clickCounts = new Dictionary<Button, int>();
    /// <summary>
    /// Only one sprite is kept, which is why a new selection first deselects the old one.
    /// </summary>
    private Sprite previousSprite;
    private Button selectedButton;
    [Header("线索总个数")]
    public int TotalNum;

    [Header("选中道具时的背景图")]
    public Sprite ItemBg;
    public override void Start()
    {
        btnItems = UnityExtensions.FindChildComponentsByPrefix<Button>(transform, clueButtonPrefix).ToArray();
        // Overwrites the inspector value with the number of slots found, so after Start it matches
        // btnItems.
        TotalNum = btnItems.Length;
        foreach (Button button in btnItems)
        {
            UnityExtensions.ReplaceListener(button.onClick, delegate ()
            {
                OnClueClicked(button);
            });
            clickCounts[button] = 0;
            HideClue(button);
        }
    }
    /// <summary>
    /// 线索框的点击响应
    /// </summary>
    private void OnClueClicked(Button button)
    {
        if (selectedButton && selectedButton != button)
        {
            Deselect();
        }
        if (!HasClue(button))
        {
            // Empty slots ignore the click, but any earlier selection has already been cleared
            // above.
            return;
        }
        int value = clickCounts[button];
        clickCounts[button] = ++value;
        if (value == 1)
        {
            SelectButton(button);
            return;
        }
        if (value >= 2)
        {
            //显示信息面板
            Singleton<PanelManager>.Instance.GetPanelCtrl<ItemInfoPanelCtrl>(PanelLayer.Message).ShowItem(button.name);
        }
    }

    private bool HasClue(Button button)
    {
        // A slot counts as filled when its first child, the icon, is active; SetClueItem activates
        // that child and HideClue deactivates it.
        return button.transform.GetChild(0).gameObject.activeInHierarchy;
    }
    /// <summary>
    /// 选中道具，道具变背景图
    /// </summary>
    private void SelectButton(Button button)
    {
        previousSprite = button.image.sprite;
        button.image.sprite = ItemBg;
        selectedButton = button;
    }
    public void Deselect()
    {
        selectedButton.image.sprite = previousSprite;
        clickCounts[selectedButton] = 0;
        selectedButton = null;
    }


    private void ShowClue(Button button)
    {
        button.transform.GetChild(0).gameObject.SetActive(true);
    }
    private void HideClue(Button button)
    {
        button.transform.GetChild(0).gameObject.SetActive(false);
    }
    public string GetSelectedName()
    {
        if (!selectedButton)
        {
            return null;
        }
        return selectedButton.name;
    }
    /// <summary>
    /// 添加线索
    /// </summary>
    public void SetClueItem(ItemCOData item, bool restore)
    {
        if (item.ItemType != ItemType.Clue.ToInt())
        {
            return;
        }
        int index = FindFirstEmptySlot();
        // Returns when no slot still has a prefixed name, which FindFirstEmptySlot reports as -1.
        if (index >= TotalNum || index < 0)
        {
            return;
        }
        Sprite sprite = Singleton<ResourceLoader>.Instance.LoadResource<Sprite>(item.Icon);

        ShowClue(btnItems[index]);
        btnItems[index].transform.GetChild(0).GetComponent<Image>().sprite = sprite;
        btnItems[index].name = item.Id;
    }
    /// <summary>
    /// 获取首个new clue线索下标
    /// </summary>
    private int FindFirstEmptySlot()
    {
        for (int i = 0; i < btnItems.Length; i++)
        {
            if (btnItems[i].name.StartsWith(clueButtonPrefix))
            {
                return i;
            }
        }
        return -1;
    }
}
