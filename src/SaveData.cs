/// <summary>
/// Thin static wrapper over ES3 that also names the keys the game saves under; each method forwards
/// to the matching ES3 call.
/// </summary>
public static class SaveData
{
	public const string BtnStatesKey = "BtnStates";

	public const string BtnValuesKey = "BtnValues";

	public const string LastStageKey = "LastStage";

	public const string ItemsKey = "Items";

	public const string SolvePzlsKey = "SolvePzls";

	public const string ChangedObjsKey = "ChangedObjs";

	public const string StaminaKey = "Stamina";

	public const string LuiKey = "LUI";

	public static void Save<T>(string key, T value)
	{
		ES3.Save(key, value);
	}

	public static void DeleteKey(string key)
	{
		ES3.DeleteKey(key);
	}

	/// <summary>
	/// Loads the value untyped, as object, with defaultValue as the fallback.
	/// </summary>
	public static object LoadObject(string key, object defaultValue = null)
	{
		return ES3.Load<object>(key, defaultValue);
	}

	public static T Load<T>(string key, T defaultValue = default(T))
	{
		return ES3.Load(key, defaultValue);
	}

	public static bool KeyExists(string key)
	{
		return ES3.KeyExists(key);
	}

	public static void DeleteAll()
	{
		// Does nothing when there is no save file; otherwise it deletes the keys one at a time and
		// leaves the file in place.
		if (ES3.FileExists())
		{
			foreach (string key in ES3.GetKeys())
			{
				ES3.DeleteKey(key);
			}
		}
	}
}
