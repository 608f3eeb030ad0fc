/// <summary>
/// Event keys of EventCenter. InputManager maps a key to "KeyDown_" plus the key name.
/// </summary>
public enum GameEvent
{
    Unknown,
    KeyDown_Fire,
    KeyDown_W,
    PlayerDead,
    BossOn,
    ProgressUpdated,
}

/// <summary>
/// Base of the listener holders kept by EventCenter.
/// </summary>
public abstract class GameActionBase
{
}
