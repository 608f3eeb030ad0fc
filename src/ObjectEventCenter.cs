/*
 * Keeps an instance event table where every listener takes one object argument, so any data can
 * travel with an event and listeners cast it themselves. Subscribing combines delegates per key,
 * unsubscribing removes one, and publishing invokes what remains.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectEventCenter : Singleton<EventCenter>
{
    private Dictionary<GameEvent, UnityEngine.Events.UnityAction<object>> dic = new Dictionary<GameEvent, UnityEngine.Events.UnityAction<object>>();

    /// <summary>
    /// 注册
    /// </summary>
    public void Subscribe(GameEvent gameEvent, UnityEngine.Events.UnityAction<object> action)
    {
        if (dic.ContainsKey(gameEvent))
        {
            dic[gameEvent] += action;
        }
        else
        {
            // A null action adds the key with a null delegate.
            dic.Add(gameEvent, action);
        }
    }
    /// <summary>
    /// 取消注册
    /// </summary>
    public void Unsubscribe(GameEvent gameEvent, UnityEngine.Events.UnityAction<object> action)
    {
        if (dic.ContainsKey(gameEvent))
        {
            // Removing the last listener leaves the key mapped to null, which Publish tolerates
            // through ?.Invoke.
            dic[gameEvent] -= action;
        }
    }

    /// <summary>
    /// 广播消息
    /// </summary>
    public void Publish(GameEvent gameEvent, object data)
    {
        if (dic.ContainsKey(gameEvent))
        {
            dic[gameEvent]?.Invoke(data);
        }
    }

    public void Clear()
    {
        dic.Clear();
    }
}
