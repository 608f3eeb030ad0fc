/// <summary>
/// Reference-type box for one string; every holder of the same instance sees changes to Text.
/// </summary>
public class TextHolder
{
	public string Text;
}
