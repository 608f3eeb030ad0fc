/*
 * A singleton component that relays Unity's Update, FixedUpdate, OnGUI and LateUpdate calls to
 * events, so code outside components can run each frame by subscribing.
 */
using UnityEngine;
using UnityEngine.Events;

public class MonoEventCaller : SingletonMono<MonoEventCaller>
{
    public event UnityAction UpdateEvent;
    public event UnityAction FixedUpdateEvent;
    public event UnityAction GuiEvent;
    public event UnityAction LateUpdateEvent;

    private void Update()
    {
        UpdateEvent?.Invoke();
    }

    private void FixedUpdate()
    {
        FixedUpdateEvent?.Invoke();
    }

    private void OnGUI()
    {
        GuiEvent?.Invoke();
    }

    private void LateUpdate()
    {
        LateUpdateEvent?.Invoke();
    }
}
