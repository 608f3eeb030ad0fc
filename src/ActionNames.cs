/// <summary>
/// String constants naming two actions, each equal to its own name.
/// </summary>
public class ActionNames
{
	public const string UseItem = "UseItem";
	public const string Wait = "Wait";
}
