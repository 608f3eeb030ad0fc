/// <summary>
/// How a puzzle button steps through its values; the configs write the number.
/// </summary>
public enum PuzzleMode
{
    Once = 1,
    Loop = 2,
    PingPong_Ring = 3,
    PingPong_Line = 4,
}

/// <summary>
/// ItemCOData.ItemType as a number: usable items go to the item bar, clues to the clue bar.
/// </summary>
public enum ItemType
{
    Usable = 1,
    Clue = 2,
}

public enum ValueEnum
{
}
