/*
 * Holds scene names as string constants, for example Scene02 for "Scene_02".
 */
using UnityEngine;

public class SceneNames
{
    public const string Scene02 = "Scene_02";
}
