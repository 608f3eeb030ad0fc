using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 剧情面板：逐行显示剧情（MessageCO 中 "剧情Id;文本" 的行），点击显示下一行
/// </summary>
public class MessagePanelCtrl : ProjBasePanelCtrl
{
    private readonly List<string> lines = new List<string>();
    private int lineIndex;
    private string panelToOpen;

    protected override void Awake()
    {
        base.Awake();
        UnityExtensions.ReplaceListener(FindChild<Button>("btnNext").onClick, ShowNextLine);
    }

    /// <summary>
    /// Shows the plot's lines one by one; after the last one the panel closes and panelToOpen, if any,
    /// is shown.
    /// </summary>
    public void GotoPlot(string plotId, string panelToOpen)
    {
        lines.Clear();
        string prefix = plotId + Separators.Semicolon;
        foreach (MessageCOData message in Singleton<PuzzleDataStore>.Instance.GetMessages())
        {
            if (message.Text.StartsWith(prefix))
            {
                lines.Add(message.Text.Substring(prefix.Length));
            }
        }
        this.panelToOpen = panelToOpen;
        lineIndex = -1;
        Show(true);
        ShowNextLine();
    }

    private void ShowNextLine()
    {
        if (++lineIndex < lines.Count)
        {
            FindChild<Text>("txtMessage").text = lines[lineIndex];
            return;
        }
        Close(true, false);
        Singleton<PanelManager>.Instance.GetPanelCtrl(panelToOpen, PanelLayer.Message)?.Show(true);
    }
}
