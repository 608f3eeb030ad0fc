/*
 * One panel row: its name, pre, next and parent names, an animated object, objects to reset with
 * their target states, and a tip, each a serialized private field behind a plain property.
 */
using UnityEngine;
using System;

[Serializable]
public class PanelCOData
{
	/// <summary>
	/// Key of PuzzleDataStore's panel map; a repeated or null name makes loading throw.
	/// </summary>
	[SerializeField]
	private string panelName;

	[SerializeField]
	private string pre;

	[SerializeField]
	private string next;

	[SerializeField]
	private string parent;

	[SerializeField]
	private string animObj;

	/// <summary>
	/// resetObjs is a string array and resetToStates an int array; both start empty rather than
	/// null.
	/// </summary>
	[SerializeField]
	private string[] resetObjs = new string[0];

	[SerializeField]
	private int[] resetToStates = new int[0];

	[SerializeField]
	private string tipInfo;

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

	public string Pre
	{
		get
		{
			return pre;
		}
		set
		{
			pre = value;
		}
	}

	public string Next
	{
		get
		{
			return next;
		}
		set
		{
			next = value;
		}
	}

	public string Parent
	{
		get
		{
			return parent;
		}
		set
		{
			parent = value;
		}
	}

	public string AnimObj
	{
		get
		{
			return animObj;
		}
		set
		{
			animObj = value;
		}
	}

	public string[] ResetObjs
	{
		get
		{
			return resetObjs;
		}
		set
		{
			resetObjs = value;
		}
	}

	public int[] ResetToStates
	{
		get
		{
			return resetToStates;
		}
		set
		{
			resetToStates = value;
		}
	}

	public string TipInfo
	{
		get
		{
			return tipInfo;
		}
		set
		{
			tipInfo = value;
		}
	}
}
