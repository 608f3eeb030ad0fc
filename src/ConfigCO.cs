/*
 * ScriptableObject asset wrapping an array of ConfigCOData rows, which have no fields.
 */
using UnityEngine;
using System;

[Serializable]
public class ConfigCO : ScriptableObject
{
	public ConfigCOData[] dataArray;
}
