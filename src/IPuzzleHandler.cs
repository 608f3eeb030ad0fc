/// <summary>
/// A puzzle type's handler: a puzzle panel clears the typed answer through it when the player turns to it.
/// </summary>
public interface IPuzzleHandler
{
    void ResetState(BasePzlPanelCtrl panel = null);
}
