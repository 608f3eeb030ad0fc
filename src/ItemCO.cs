/*
 * Asset holding ItemCOData rows, read from Config/ItemCO; OnEnable turns a null dataArray into an
 * empty array.
 */
using UnityEngine;
using System;

[Serializable]
public class ItemCO : ScriptableObject
{
	public ItemCOData[] dataArray;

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
			dataArray = new ItemCOData[0];
		}
	}
}
