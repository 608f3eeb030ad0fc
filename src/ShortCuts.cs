/*
 * An empty component class with no members.
 */
using UnityEngine;


public class ShortCuts : MonoBehaviour
{
}
