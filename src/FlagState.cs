/*
 * Keeps a process-wide bitmask in a static field. AddFlag sets bits, Clear removes them, and the
 * properties test them.
 */
using UnityEngine;

public class FlagState
{
    private static int flags = 0;

    public const int FlagNone = 0;
    public const int FlagOne = 1;
    public const int FlagTwo = 1 << 1;

    public static void AddFlag(int mask)
    {
        flags |= mask;
    }

    public static void Clear(int mask)
    {
        flags &= ~mask;
    }

    public static bool IsEmpty => flags == 0;
    /// <summary>
    /// This is true whether or not FlagOne is also set.
    /// </summary>
    public static bool HasFlagTwo => (flags & FlagTwo) == FlagTwo;
    public static bool HasFlagOne => (flags & FlagOne) == FlagOne;
}
