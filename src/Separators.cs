/// <summary>
/// Characters used in command parsing. Plus and PlusAlt hold the same character.
/// </summary>
public class Separators
{
    #region 命令解析

    public const char Minus = '-';

    /// <summary>
    /// 路径分割符
    /// </summary>
    public const char Plus = '+';

    public const char PlusAlt = '+';
    public const char Semicolon = ';';
    public const char Comma = ',';

    #endregion

}
