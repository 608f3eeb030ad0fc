/*
 * Row naming a panel and an object; PuzzleDataStore joins the two with GameHelpers.JoinUnderscore
 * into a key it keeps in a list.
 */
using UnityEngine;
using System;

[Serializable]
public class OnceEffectCOData
{
	[SerializeField]
	private string panelName;

	[SerializeField]
	private string objName;

	public string PanelName
	{
		get
		{
			return panelName;
		}
		set
		{
			panelName = value;
		}
	}

	public string ObjName
	{
		get
		{
			return objName;
		}
		set
		{
			objName = value;
		}
	}
}
