/// <summary>
/// Item ids whose RelatedObjs SpecialTokens expands (GameHelpers.GetStartItemIds, GetAlternateItemIds).
/// </summary>
public class ConstDT : Singleton<ConstDT>
{
    public string luiItem = "lui";
    public string asmbItem = "asmb";
}
