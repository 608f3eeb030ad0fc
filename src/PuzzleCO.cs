/*
 * Asset holding PuzzleCOData rows from Config/PuzzleCO; OnEnable swaps a null dataArray for an
 * empty array so loading never iterates null.
 */
using UnityEngine;
using System;

[Serializable]
public class PuzzleCO : ScriptableObject
{
	public PuzzleCOData[] dataArray;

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
			dataArray = new PuzzleCOData[0];
		}
	}
}
