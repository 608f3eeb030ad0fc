/*
 * Builds in-memory lookup tables from the configuration assets under Config/ and serves them to
 * the rest of the game. The constructor runs one loader per asset; each loader fills only its own
 * dictionary or list, so their order carries no dependency. Lookups are dictionary reads, except
 * the button-by-puzzle queries, which scan every button, and GetMessages, which asks
 * ResourceLoader again on each call. Some loaders edit the row objects they receive in place.
 */
using System;
using System.Collections.Generic;

public class PuzzleDataStore : Singleton<PuzzleDataStore>
{
	/// <summary>
	/// Keyed as PanelName_BtnName_State by plain concatenation in LoadResponses; callers of
	/// TryGetResponse must build keys in that exact form.
	/// </summary>
	private Dictionary<string, ResponseCOData> responses = new Dictionary<string, ResponseCOData> ();

	private Dictionary<string, PanelCOData> panels = new Dictionary<string, PanelCOData> ();

	private Dictionary<string, ItemCOData> items = new Dictionary<string, ItemCOData> ();

	private Dictionary<string, FormulaCOData> formulas = new Dictionary<string, FormulaCOData> ();

	private Dictionary<string, PuzzleCOData> puzzles = new Dictionary<string, PuzzleCOData> ();

	private Dictionary<string, PuzzleBtnCOData> puzzleBtns = new Dictionary<string, PuzzleBtnCOData> ();

	/// <summary>
	/// A list, not a set, so a repeated panel and object pair appears more than once.
	/// </summary>
	private List<string> onceEffectKeys = new List<string> ();

	/// <summary>
	/// Fills every table eagerly; an exception from any loader, such as a duplicate key, propagates
	/// out of the constructor.
	/// </summary>
	public PuzzleDataStore ()
	{
		LoadResponses ();
		LoadPanels ();
		LoadItems ();
		LoadFormulas ();
		LoadPuzzles ();
		LoadPuzzleBtns ();
		LoadOnceEffects ();
	}

	private void LoadOnceEffects ()
	{
		OnceEffectCOData[] dataArray = Singleton<ResourceLoader>.Instance.LoadResource<OnceEffectCO> ("Config/OnceEffectCO").dataArray;
		foreach (OnceEffectCOData onceEffectCOData in dataArray) {
			onceEffectKeys.Add (GameHelpers.JoinUnderscore (onceEffectCOData.PanelName, onceEffectCOData.ObjName));
		}
	}

	private void LoadPuzzleBtns ()
	{
		PuzzleBtnCOData[] dataArray = Singleton<ResourceLoader>.Instance.LoadResource<PuzzleBtnCO> ("Config/PuzzleBtnCO").dataArray;
		foreach (PuzzleBtnCOData val in dataArray) {
			// Dictionary.Add throws ArgumentException when two rows share a panel and button name.
			string key = GameHelpers.JoinUnderscore (val.PanelName, val.BtnName);
			puzzleBtns.Add (key, val);
			// Clears the runtime fields so every button starts with IsBackward false, zero clicks,
			// no borders and a zero position.
			val.IsBackward = false;
			val.ClickCount = 0;
			val.HorBorder = null;
			val.VertBorder = null;
			val.ViewObjInitPos = UnityEngine.Vector3.zero;
			// Example: Sprites/Lock becomes Sprites/Lock/, while Sprites/Lock/ is left alone; a
			// null SpriteDir throws here.
			if (!val.SpriteDir.EndsWith ("/")) {
				val.SpriteDir += "/";
			}
		}
	}

	private void LoadPuzzles ()
	{
		PuzzleCOData[] dataArray = Singleton<ResourceLoader>.Instance.LoadResource<PuzzleCO> ("Config/PuzzleCO").dataArray;
		foreach (PuzzleCOData val in dataArray) {
			// Add throws on a duplicate or null Id, so puzzle ids must be unique.
			puzzles.Add (val.Id, val);
			if (!val.SpriteDir.EndsWith ("/")) {
				val.SpriteDir += "/";
			}
			val.CurrPhase = 1;
		}
	}

	private void LoadResponses ()
	{
		ResponseCOData[] dataArray = Singleton<ResourceLoader>.Instance.LoadResource<ResponseCO> ("Config/ResponseCO").dataArray;
		foreach (ResponseCOData val in dataArray) {
			// Example: PanelName Door, BtnName Knob and State 2 give the key Door_Knob_2.
			string key = val.PanelName + "_" + val.BtnName + "_" + val.State;
			// Duplicates are skipped, so the first row for a panel, button and state wins.
			if (!responses.ContainsKey (key)) {
				responses.Add (key, val);
			}
		}
	}

	private void LoadPanels ()
	{
		PanelCOData[] dataArray = Singleton<ResourceLoader>.Instance.LoadResource<PanelCO> ("Config/PanelCO").dataArray;
		foreach (PanelCOData val in dataArray) {
			panels.Add (val.PanelName, val);
		}
	}

	private void LoadItems ()
	{
		ItemCOData[] dataArray = Singleton<ResourceLoader>.Instance.LoadResource<ItemCO> ("Config/ItemCO").dataArray;
		foreach (ItemCOData val in dataArray) {
			items.Add (val.Id, val);
		}
	}

	private void LoadFormulas ()
	{
		FormulaCOData[] dataArray = Singleton<ResourceLoader>.Instance.LoadResource<FormulaCO> ("Config/FormulaCO").dataArray;
		foreach (FormulaCOData val in dataArray) {
			// Indexed by the produced item, not by Id, so each composed item can have only one
			// formula; a second one throws.
			formulas.Add (val.ComposedItem, val);
		}
	}

	public bool TryGetPuzzleBtn (string key, out PuzzleBtnCOData data)
	{
		return puzzleBtns.TryGetValue (key, out data);
	}

	public void GetPuzzleBtnsByPuzzle (string puzzleId, out List<PuzzleBtnCOData> result)
	{
		result = new List<PuzzleBtnCOData> ();
		// Linear scan over all buttons. The order follows dictionary enumeration, which is not
		// guaranteed, and an unknown puzzleId yields an empty list rather than null.
		foreach (PuzzleBtnCOData value in puzzleBtns.Values) {
			if (value.PuzzleId == puzzleId) {
				result.Add (value);
			}
		}
	}

	public void GetPuzzleBtnsByPuzzlePhase (string puzzleId, int phase, out List<PuzzleBtnCOData> result)
	{
		result = new List<PuzzleBtnCOData> ();
		foreach (PuzzleBtnCOData value in puzzleBtns.Values) {
			if (value.PuzzleId == puzzleId && value.Phase == phase) {
				result.Add (value);
			}
		}
	}

	public bool TryGetResponse (string key, out ResponseCOData data)
	{
		return responses.TryGetValue (key, out data);
	}

	public bool TryGetPanel (string key, out PanelCOData data)
	{
		return panels.TryGetValue (key, out data);
	}

	public MessageCOData[] GetMessages ()
	{
		return Singleton<ResourceLoader>.Instance.LoadResource<MessageCO> ("Config/MessageCO").dataArray;
	}

	public bool TryGetItem (string key, out ItemCOData data)
	{
		return items.TryGetValue (key, out data);
	}

	public bool TryGetFormula (string key, out FormulaCOData data)
	{
		return formulas.TryGetValue (key, out data);
	}

	public bool TryGetPuzzle (string key, out PuzzleCOData data)
	{
		return puzzles.TryGetValue (key, out data);
	}

	public Dictionary<string, PanelCOData> GetPanelMap ()
	{
		// Returns the live dictionary, so changes made by the caller alter what the store's own
		// lookups see.
		return panels;
	}

	public Dictionary<string, PuzzleCOData> GetPuzzleMap ()
	{
		return puzzles;
	}

	public List<string> GetOnceEffectKeys ()
	{
		return onceEffectKeys;
	}
}
