/// <summary>
/// A puzzle type's handler: the puzzle panel clears its typed answer through it when it is shown.
/// </summary>
public interface IPuzzleHandler
{
    void ResetState(BasePzlPanelCtrl panel = null);
}
