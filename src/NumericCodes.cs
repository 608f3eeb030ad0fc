/// <summary>
/// Digit strings one to five. AnimObjCtrl stores ValueOne as its changed-object state.
/// </summary>
public class NumericCodes
{
    public const string ValueOne = "1";
    public const string ValueTwo = "2";
    public const string ValueThree = "3";
    public const string ValueFour = "4";
    public const string ValueFive = "5";

}
