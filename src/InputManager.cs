/*
 * Turns key presses into events. The constructor registers CheckInput as a MonoLizer update
 * callback. Each frame, while IsEnabled is set, it publishes a parameterless event for the Fire1
 * button and for W.
 */
using System;
using UnityEngine;

public class InputManager : Singleton<InputManager>
{
    public bool IsEnabled = false;      //能否操作

    public InputManager()
    {
        Singleton<MonoLizer>.Instance.AddUpdateCallback(CheckInput);
    }


    private void CheckInput()
    {
        if (!IsEnabled) return;

        if (Input.GetButtonDown("Fire1"))
        {
            EventCenter.Publish(GameEvent.KeyDown_Fire);
        }
        CheckKey(KeyCode.W);
    }

    private void CheckKey(KeyCode keyCode)
    {
        if (Input.GetKeyDown(keyCode))
        {
            EventCenter.Publish(GetKeySignal(keyCode));
        }
    }

    private GameEvent GetKeySignal(KeyCode keyCode)
    {
        GameEvent signal;
        // The event name is built from the key, so KeyCode.W gives "KeyDown_W". A key with no
        // matching enum value maps to GameEvent.Unknown, which is then published.
        if (Enum.TryParse("KeyDown_" + keyCode.ToString(), out signal))
        {
            return signal;
        }

        return GameEvent.Unknown;
    }
}
