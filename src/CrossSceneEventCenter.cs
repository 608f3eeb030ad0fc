/*
 * Hold listener delegates with or without an argument behind the common GameActionBase type, so
 * one dictionary can store them.
 */
using UnityEngine;


public class GameAction<T> : GameActionBase
{
    public UnityEngine.Events.UnityAction<T> actions;

    public GameAction(UnityEngine.Events.UnityAction<T> action)
    {
        actions += action;
    }
}

public class ParameterlessGameAction : GameActionBase
{
    public UnityEngine.Events.UnityAction Callback;

    public ParameterlessGameAction(UnityEngine.Events.UnityAction action)
    {
        Callback += action;
    }
}
