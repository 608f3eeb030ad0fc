/*
 * Keeps an ordered list of tick listeners, with Register adding each at most once. TickAll calls
 * Tick on each in registration order with the given argument.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TickManager : Singleton<TickManager>
{ 
    public List<ITickable> Listeners = new List<ITickable>();

    public void Register(ITickable listener)
    {
        if (!Listeners.Contains(listener))
        {
            Listeners.Add(listener);
        }
    }

    public void Unregister(ITickable listener)
    {
        if (Listeners.Contains(listener))
        {
            Listeners.Remove(listener);
        }
    }

    public void Clear()
    {
        Listeners.Clear();
    }

    public void TickAll(TickArgs args)
    {
        // Count is read on each pass, so a listener added during a tick is ticked in that pass,
        // and a removal can make the next listener be skipped.
        for(int i = 0; i < Listeners.Count; i++)
        {
            Listeners[i]?.Tick(args);
        }
    }

    public interface ITickable
    {
        void Tick(TickArgs args);
    }
}
