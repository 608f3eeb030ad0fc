/*
 * Asset holding ResponseCOData rows from Config/ResponseCO; OnEnable swaps a null dataArray for an
 * empty array before any loader reads it.
 */
using UnityEngine;
using System;

[Serializable]
public class ResponseCO : ScriptableObject
{
	public ResponseCOData[] dataArray;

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
			dataArray = new ResponseCOData[0];
		}
	}
}
