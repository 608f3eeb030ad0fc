/*
 * Yes/no dialog: ShowConfirm sets the tip text, binds the two callbacks to the confirm and cancel
 * buttons and shows the panel, leaving it to the callbacks to close it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ContinuePanelCtrl : ProjBasePanelCtrl
{
    public Button btnConfirm;
    public Button btnCancel;
    public Text txtTip;

    public override void Start()
    {
        btnConfirm = this.FindChild<Button>("btnConfirm");
        btnCancel = this.FindChild<Button>("btnCancel");
        txtTip = this.FindChild<Text>("txtTip");
    }
    public void ShowConfirm(string tip, UnityEngine.Events.UnityAction onConfirm, UnityEngine.Events.UnityAction onCancel)
    {
        txtTip.text = tip;
        UnityExtensions.ReplaceListener(btnConfirm.onClick, onConfirm);
        UnityExtensions.ReplaceListener(btnCancel.onClick, onCancel);
        Show(true);
    }
}
