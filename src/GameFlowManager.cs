/*
 * StartGame fills the button states and values from GameData, using saved ones when continuing.
 * Both dictionaries stay null until it runs.
 */
using System.Collections.Generic;

/// <summary>
/// 游戏流程：开始或继续游戏时取得按钮状态和按钮值，新游戏时清空
/// </summary>
public class GameFlowManager : Singleton<GameFlowManager>
{
    public Dictionary<string, int> BtnStates;
    public Dictionary<string, int> BtnValues;

    public void StartGame(bool isContinue)
    {
        BtnStates = GameData.GetBtnStates(isContinue);
        BtnValues = GameData.GetBtnValues(isContinue);
    }
}
