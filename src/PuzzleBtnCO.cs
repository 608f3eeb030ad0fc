/*
 * Asset holding PuzzleBtnCOData rows from Config/PuzzleBtnCO; OnEnable replaces a null dataArray
 * with an empty array so the loader can iterate it directly.
 */
using UnityEngine;
using System;

[Serializable]
public class PuzzleBtnCO : ScriptableObject
{
	public PuzzleBtnCOData[] dataArray;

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
			dataArray = new PuzzleBtnCOData[0];
		}
	}
}
