/*
 * Asset holding FormulaCOData rows, loaded from Config/FormulaCO; OnEnable swaps a null dataArray
 * for an empty one so loops over it do not throw.
 */
using UnityEngine;
using System;

[Serializable]
public class FormulaCO : ScriptableObject
{
	public FormulaCOData[] dataArray;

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
			dataArray = new FormulaCOData[0];
		}
	}
}
