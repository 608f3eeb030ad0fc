/*
 * Asset holding OnceEffectCOData rows from Config/OnceEffectCO; OnEnable replaces a null dataArray
 * with an empty array before any loop reads it.
 */
using UnityEngine;
using System;

[Serializable]
public class OnceEffectCO : ScriptableObject
{
	public OnceEffectCOData[] dataArray;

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
			dataArray = new OnceEffectCOData[0];
		}
	}
}
