/// <summary>
/// Base row for config tables; each loaded row is stored under its Id.
/// </summary>
public class ConfigRow
{
    public string Id;
    public string Name;
}
