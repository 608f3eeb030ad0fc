/*
 * Asset holding PanelCOData rows from Config/PanelCO; OnEnable replaces a null dataArray with an
 * empty array so loaders can iterate it directly.
 */
using UnityEngine;
using System;

[Serializable]
public class PanelCO : ScriptableObject
{
	public PanelCOData[] dataArray;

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
			dataArray = new PanelCOData[0];
		}
	}
}
