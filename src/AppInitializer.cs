/*
 * Init runs its body only once; later calls return at the flag check.
 */
using UnityEngine;

public class AppInitializer : Singleton<AppInitializer>
{
    public override void Init()
    {
        if (isInit) return;

        isInit = true;
    }
}
