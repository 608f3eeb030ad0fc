/*
 * One formula row: three sub item strings and a composed item string, each a serialized private
 * field behind a plain get/set property. PuzzleDataStore keys every row by ComposedItem, so two
 * rows with the same ComposedItem make its Dictionary.Add throw during loading.
 */
using UnityEngine;
using System;

[Serializable]
public class FormulaCOData
{
	[SerializeField]
	private string id;

	[SerializeField]
	private string subItem1;

	[SerializeField]
	private string subItem2;

	[SerializeField]
	private string subItem3;

	[SerializeField]
	private string composedItem;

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

	public string SubItem1
	{
		get
		{
			return subItem1;
		}
		set
		{
			subItem1 = value;
		}
	}

	public string SubItem2
	{
		get
		{
			return subItem2;
		}
		set
		{
			subItem2 = value;
		}
	}

	public string SubItem3
	{
		get
		{
			return subItem3;
		}
		set
		{
			subItem3 = value;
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
}
