/// <summary>
/// 命令相关常量
/// </summary>
public class SpecialTokens
{

    public const string Wildcard = "?";
    public const string BvMarker = "$bv";
    public const string LgiMarker = "$lgi.ro";
    public const string LuiMarker = "$lui.ro";


    /// <summary>
    /// The checks run in order: the wildcard or the lui marker picks the start item's related ids,
    /// and the lgi marker picks the alternate item's. A path containing both markers therefore gets
    /// the start ids. Other paths return false with a null list.
    /// </summary>
    public static bool TryGetSpecialValues(string luiPath, out string[] allLuiIdList)
    {
        if (luiPath.Contains(Wildcard) || luiPath.Contains(LuiMarker))
        {
            allLuiIdList = GameHelpers.GetStartItemIds();
            return true;
        }

        if (luiPath.Contains(LgiMarker))
        {
            allLuiIdList = GameHelpers.GetAlternateItemIds();
            return true;
        }

        allLuiIdList = null;
        return false;
    }
}
