/*
 * An empty ScriptableObject type with no fields.
 */
using UnityEngine;

public class SoundPrefs : ScriptableObject
{
}
