/*
 * Asset holding MessageCOData rows; PuzzleDataStore.GetMessages asks ResourceLoader for it on each
 * call, and OnEnable keeps dataArray non-null.
 */
using UnityEngine;
using System;

[Serializable]
public class MessageCO : ScriptableObject
{
	public MessageCOData[] dataArray;

	[SerializeField]
	[HideInInspector]
	public string SheetName = "";

	[SerializeField]
	[HideInInspector]
	public string WorksheetName = "";

	private void OnEnable()
	{
		if (dataArray == null)
		{
			dataArray = new MessageCOData[0];
		}
	}
}
