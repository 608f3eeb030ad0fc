/*
 * Uses the event table in a demo: the component subscribes to the same event twice, without and
 * with a player argument, and unsubscribes both when destroyed; the player publishes both forms
 * once its hp falls below zero.
 */
using UnityEngine;

public class EcentCenterDemo : MonoBehaviour
{
    private void Start()
    {
        //普通的事件
        EventCenter.Subscribe(GameEvent.PlayerDead, OnPlayerDead);

        //传参的事件
        EventCenter.Subscribe<SomePlayer>(GameEvent.PlayerDead, OnPlayerDeadWithPlayer);
    }

    private void OnPlayerDead()
    {
        Debug.Log("- Player Dead msg received - ");
    }

    private void OnPlayerDeadWithPlayer(SomePlayer player)
    {
        Debug.Log(player.name + "- Player Dead msg received - ");
    }

    private void OnDestroy()
    {
        EventCenter.Unsubscribe(GameEvent.PlayerDead, OnPlayerDead);
        EventCenter.Unsubscribe<SomePlayer>(GameEvent.PlayerDead, OnPlayerDeadWithPlayer);
    }
}

class SomePlayer : MonoBehaviour
{
    int hp;
    void TakenKill(int damage)
    {
        hp -= damage;
        // The test is strictly below zero, so an hp of exactly zero publishes nothing.
        if (hp < 0)
        {
            EventCenter.Publish(GameEvent.PlayerDead);
            EventCenter.Publish<SomePlayer>(GameEvent.PlayerDead, this);
        }
    }
}
