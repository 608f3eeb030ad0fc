/*
 * Serializable row type with no fields; ConfigCO keeps an array of it.
 */
using System;

[Serializable]
public class ConfigCOData
{
}
