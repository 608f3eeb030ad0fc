/*
 * One item row: id, name, integer type and value, icon, description, clue, a composedItem string
 * and related object names, each a serialized private field behind a plain property.
 */
using UnityEngine;
using System;

[Serializable]
public class ItemCOData
{
	/// <summary>
	/// Key of PuzzleDataStore's item map, so ids must be unique or loading throws.
	/// </summary>
	[SerializeField]
	private string id;

	[SerializeField]
	private string name;

	[SerializeField]
	private int itemType;

	[SerializeField]
	private int itemValue;

	[SerializeField]
	private string icon1;

	[SerializeField]
	private string desc;

	[SerializeField]
	private string clue;

	[SerializeField]
	private string composedItem;

	[SerializeField]
	private string[] relatedObjs = new string[0];

	public string Id
	{
		get
		{
			return id;
		}
		set
		{
			id = value;
		}
	}

	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	public int ItemType
	{
		get
		{
			return itemType;
		}
		set
		{
			itemType = value;
		}
	}

	public int ItemValue
	{
		get
		{
			return itemValue;
		}
		set
		{
			itemValue = value;
		}
	}

	/// <summary>
	/// Icon reads and writes the field icon1; Unity stores serialized data by field name, so
	/// renaming icon1 would stop existing assets from filling this column.
	/// </summary>
	public string Icon
	{
		get
		{
			return icon1;
		}
		set
		{
			icon1 = value;
		}
	}

	public string Desc
	{
		get
		{
			return desc;
		}
		set
		{
			desc = value;
		}
	}

	public string Clue
	{
		get
		{
			return clue;
		}
		set
		{
			clue = value;
		}
	}

	public string ComposedItem
	{
		get
		{
			return composedItem;
		}
		set
		{
			composedItem = value;
		}
	}

	public string[] RelatedObjs
	{
		get
		{
			return relatedObjs;
		}
		set
		{
			relatedObjs = value;
		}
	}
}
