/*
 * An empty argument type passed to each listener's Tick.
 */
using UnityEngine;

public class TickArgs
{
}
