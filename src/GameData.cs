/*
 * Holds an in-memory cache of saved progress: item ids, solved puzzle ids, changed-object states
 * per key, and button states and values. The static constructor loads each of these from SaveData
 * on first use and substitutes an empty collection for missing data, so their getters never return
 * null. The methods that change items, puzzles and changed objects save immediately. The button
 * dictionaries are handed out live and persist only when SaveBtnStates or SaveBtnValues is called.
 * Stamina is written to both SaveData and PlayerPrefs and read back as the smaller of the two.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameData
{
    
    #region 静态构造 和相关函数
    private static List<string> luiItemIds;
    private static List<string> solvePzlItemIds;
    private static Dictionary<string, Dictionary<string, string>> changedObjsByKey;
    private static Dictionary<string, int> btnStateDict;
    private static Dictionary<string, int> btnValuesDict;

    static GameData()
    {
        LoadBtnStateDict();
        LoadBtnValues();
        LoadItems(ref luiItemIds, SaveData.ItemsKey);
        LoadItems(ref solvePzlItemIds, SaveData.SolvePzlsKey);
        LoadChangedObjs();
    }

    private static void LoadChangedObjs()
    {
        changedObjsByKey = SaveData.Load<Dictionary<string, Dictionary<string, string>>>(SaveData.ChangedObjsKey, null);
        if (changedObjsByKey == null)
        {
            changedObjsByKey = new Dictionary<string, Dictionary<string, string>>();
        }
    }
    public static string GetLastStage()
    {
        return SaveData.Load(SaveData.LastStageKey, "");
    }

    public static void SetLastStage(string lastStage)
    {
        SaveData.Save(SaveData.LastStageKey, lastStage);
    }
    private static void LoadBtnStateDict()
    {
        btnStateDict = SaveData.Load<Dictionary<string, int>>(SaveData.BtnStatesKey, null);
        if (btnStateDict == null)
        {
            btnStateDict = new Dictionary<string, int>();
        }
    }

    private static void LoadBtnValues()
    {
        btnValuesDict = SaveData.Load<Dictionary<string, int>>(SaveData.BtnValuesKey, null);
        if (btnValuesDict == null)
        {
            btnValuesDict = new Dictionary<string, int>();
        }
    }

    private static void LoadItems(ref List<string> targetSaveList, string key)
    {
        targetSaveList = SaveData.Load<List<string>>(key, null);
        if (targetSaveList == null)
        {
            targetSaveList = new List<string>();
        }
    }

    /// <summary>
    /// Same as the list overload, but for a dictionary of lists.
    /// </summary>
    private static void LoadItems(ref Dictionary<string, List<string>> targetSaveList, string key)
    {
        targetSaveList = SaveData.Load<Dictionary<string, List<string>>>
            (key, null);
        if (targetSaveList == null)
        {
            targetSaveList = new Dictionary<string, List<string>>();
        }
    }
    #endregion


    #region 持久性存储相关

    public static void SaveBtnStates()
    {
        SaveData.Save(SaveData.BtnStatesKey, btnStateDict);
    }

    /// <summary>
    /// </summary>
    /// <param name="isContinue">不是继续游戏时,清空保存的值</param>
    /// <returns></returns>
    public static Dictionary<string, int> GetBtnStates(bool isContinue)
    {
        // This clears only the cache. The stored copy stays until SaveBtnStates runs.
        if (!isContinue)
        {
            btnStateDict.Clear();
        }

        // Returns the live dictionary, so a caller's edits change the cache directly.
        return btnStateDict;
    }

    public static void SaveBtnValues()
    {
        SaveData.Save(SaveData.BtnValuesKey, btnValuesDict);
    }

    /// <summary>
    /// </summary>
    /// <param name="isContinue">不是继续游戏时,清空保存的值</param>
    /// <returns></returns>
    public static Dictionary<string, int> GetBtnValues(bool isContinue)
    {
        if (!isContinue)
        {
            btnValuesDict.Clear();
        }

        return btnValuesDict;
    }

    public static List<string> GetItems()
    {
        // Returns the live list. Edits made through it are not saved until the next AddItem or
        // RemoveItem.
        return luiItemIds;
    }

    public static List<string> GetSolvedPuzzles()
    {
        return solvePzlItemIds;
    }

    /// <summary>
    /// 维护手帐数据
    /// </summary>
    /// <param name="luiId"></param>
    public static void AddItem(string luiId)
    {
        // A duplicate id is ignored and nothing is saved.
        if (luiItemIds.Contains(luiId))
        {
            return;
        }
        luiItemIds.Add(luiId);
        SaveData.Save(SaveData.ItemsKey, luiItemIds);
    }

    public static void RemoveItem(string luiItem)
    {
        // An id that is not present is ignored and nothing is saved.
        if (!luiItemIds.Contains(luiItem))
        {
            return;
        }
        luiItemIds.Remove(luiItem);

        SaveData.Save(SaveData.ItemsKey, luiItemIds);
    }

    /// <summary>
    /// 维护解谜数据
    /// </summary>
    /// <param name="pzlItem"></param>
    public static void AddSolvedPuzzle(string pzlItem)
    {
        if (solvePzlItemIds.Contains(pzlItem))
            return;

        solvePzlItemIds.Add(pzlItem);

        SaveData.Save(SaveData.SolvePzlsKey, solvePzlItemIds);
    }

    /// <summary>
    /// 记录每一个item相关实体 的变化
    /// </summary>
    /// <param name="key"></param>
    /// <param name="goPath"></param>
    /// <param name="goState"></param>
    public static void SetChangedObject(string key, string goPath, string goState)
    {
        // Example: key "PanelA", path "door", state "1" gives changedObjsByKey["PanelA"]["door"] =
        // "1". The whole map is saved on every call.
        if (!changedObjsByKey.TryGetValue(key, out var objStates))
        {
            objStates = new Dictionary<string, string>();
            changedObjsByKey[key] = objStates;
        }

        objStates[goPath] = goState;
        SaveData.Save(SaveData.ChangedObjsKey, changedObjsByKey);
    }

    public static Dictionary<string, Dictionary<string, string>> GetChangedObjects()
    {
        return changedObjsByKey;
    }
    
    public static Dictionary<string, string>  GetChangedObject(string key)
    {
        // Unlike the other getters, this returns null for an unknown key.
        if (!changedObjsByKey.TryGetValue(key, out var objStates))
        {
            return null;
        }
        return objStates;
    }

    public static void ClearAll()
    {
        // Clears the data in memory, then wipes both stores.
        luiItemIds.Clear();
        solvePzlItemIds.Clear();
        changedObjsByKey.Clear();
        btnStateDict.Clear();
        btnValuesDict.Clear();
        // DeleteAll removes every PlayerPrefs key, including the stamina copy.
        PlayerPrefs.DeleteAll();

        SaveData.DeleteAll();
    }
    #endregion

    #region 体力相关

    public static void SaveStamina()
    {
        // Needs StaminaCtrl.Instance to be set, which happens in its Start.
        SaveData.Save(SaveData.StaminaKey, StaminaCtrl.Instance.Stamina);
        PlayerPrefs.SetInt(SaveData.StaminaKey, StaminaCtrl.Instance.Stamina);

    }

    public static int LoadStamina()
    {
        var staminaFromPlayerPrefs = PlayerPrefs.GetInt(SaveData.StaminaKey, -1);
        var staminaFromSaveData = SaveData.Load(SaveData.StaminaKey, -1);
        // Each source gives -1 when nothing is stored, so a missing value in either one yields -1.
        // StaminaCtrl treats -1 as full stamina. With 12 in PlayerPrefs and 15 in SaveData, the
        // result is 12.
        return staminaFromPlayerPrefs < staminaFromSaveData ? staminaFromPlayerPrefs : staminaFromSaveData;
    }
    #endregion

    #region 

    public static void SetLui(string prePath)
    {
        SaveData.Save(SaveData.LuiKey, prePath);
    }

    public static string GetLui()
    {
        return SaveData.Load<string>(SaveData.LuiKey, default);
    }

    public static List<string> GetList(string key)
    {
        // Returns null when nothing is stored, unlike the cached lists.
        return SaveData.Load<List<string>>(key, default(List<string>));

    }

    public static void SetList(string key, List<string> sl)
    {
        SaveData.Save(key, sl);
    }
    #endregion
}
