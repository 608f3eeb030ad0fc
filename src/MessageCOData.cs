/*
 * Single-column row holding one text string behind a plain property.
 */
using UnityEngine;
using System;

[Serializable]
public class MessageCOData
{
	[SerializeField]
	private string text;

	public string Text
	{
		get
		{
			return text;
		}
		set
		{
			text = value;
		}
	}
}
