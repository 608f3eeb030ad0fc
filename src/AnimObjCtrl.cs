/*
 * Measures how long this object's effects play and schedules cleanup after that delay.
 * InitAnimState takes the longest of the particle start lifetimes, the Animation clip and the
 * current Animator state, plus 0.1 s, as delayTime. Start then destroys the whole object, or only
 * its player components, or both, after that delay. Each destroy timer records the object as
 * changed in GameData under its parent panel's name and clears the reading state on that panel and
 * the nav panel. A ProjBasePanelCtrl is expected among the parents, since every path here uses it
 * directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimObjCtrl : MonoBehaviour
{
    /// <summary>
    /// InitAnimState must run first, because every timer set below reads delayTime.
    /// </summary>
    void Start()
    {
        InitAnimState();
        // When both flags are set, two or more timers fire at the same delay, and each one writes
        // the changed state and calls PlayOver.
        if (DestroyOnComplete)
        {
            MyDestroy(gameObject, delayTime);
        }

        if (isPlayOnce)
        {
            DestroyPlayersAfterDelay();
        }

        // Sets reading on the enclosing panel and the nav panel; a timer clears both through
        // PlayOver after delayTime, as each MyDestroy timer does.
        MayHintReading();
    }

    /// <summary>
    /// Only components on this object are removed, not those on its children. Each component gets
    /// its own timer, so each also triggers a SetChangedObject and PlayOver call.
    /// </summary>
    void DestroyPlayersAfterDelay()
    {
        Animation animation = GetComponent<Animation>();
        if (animation)
        {
            MyDestroy(animation, delayTime);
        }

        Animator animator = GetComponent<Animator>();
        if (animator)
        {
            MyDestroy(animator, delayTime);
        }

        AudioSource audioSrc = GetComponent<AudioSource>();
        if (audioSrc)
        {
            MyDestroy(audioSrc, delayTime);
        }
    }

    void MayHintReading()
    {
        ProjBasePanelCtrl panelCtrl = GetComponentInParent<ProjBasePanelCtrl>();
        panelCtrl.Reading();
        var navPanel = Singleton<PanelManager>.Instance.GetPanelCtrl<NavPanelCtrl>(PanelLayer.Message);
        navPanel.Reading();
        // This timer clears reading even when neither flag schedules a destroy.
        ETimer.CreateTimer(delayTime, () => PlayOver(panelCtrl));
    }

    /// <summary>
    /// This can run several times for one object, once from this timer and once per MyDestroy, so
    /// RmReading may be called repeatedly.
    /// </summary>
    private void PlayOver(ProjBasePanelCtrl panelCtrl)
    {
        panelCtrl.RmReading();
        
        var navPanel = Singleton<PanelManager>.Instance.GetPanelCtrl<NavPanelCtrl>(PanelLayer.Message);
        navPanel.RmReading();
    }

    /// <summary>
    /// 获取最长的播放动画的时间,设置到 delayTime
    /// </summary>
    private void InitAnimState()
    {
        //--- particle
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
        // delayTime is reset only when particles exist. Otherwise the Inspector value stays as the
        // lower bound: with delayTime 1 and a 0.6 s clip, the result is 1 + 0.1 = 1.1.
        if (particles != null && particles.Length > 0)
        {
            delayTime = 0;
            foreach (var ps in particles)
            {
                // Uses the upper bound of the start lifetime, so a random range counts at its
                // maximum.
                float lifetime = ps.main.startLifetime.constantMax;
                if (delayTime < lifetime)
                {
                    delayTime = lifetime;
                }
            }
        }

        //--- animation
        Animation animation = GetComponent<Animation>();
        if (animation)
        {
            var clip = animation.clip;
            if (!clip)
            {
                // Falls back to a clip named after this GameObject.
                clip = animation.GetClip(gameObject.name);
            }

            if (clip && delayTime < clip.length)
            {
                delayTime = clip.length;
            }
        }

        //--- animator
        Animator animator = GetComponent<Animator>();
        if (animator)
        {
            // At Start this is the length of layer 0's current state, usually the entry state.
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            float length = stateInfo.length;
            if (delayTime < length)
            {
                delayTime = length;
            }
        }

        // Adds a margin after the longest effect. For example, particles at 2.0 s and a clip at
        // 1.5 s give 2.1 s.
        delayTime += 0.1f;
    }

    void MyDestroy(UnityEngine.Object obj, float time)
    {
        // The panel and object names are read now, so the timer callback never has to touch the
        // object after it is destroyed.
        var panelCtrl = GetComponentInParent<ProjBasePanelCtrl>();
        var panelName = panelCtrl.name;
        var curName = gameObject.name;
        Destroy(obj, time);
        
        ETimer.CreateTimer(time, () =>
        {
            // Stores "1" at changedObjs[panel name][object name].
            GameData.SetChangedObject(panelName,curName,NumericCodes.ValueOne);
            
            PlayOver(panelCtrl);
        });
    }

    [Header("销毁延迟时间")] public float delayTime = 1;

    [Header("是否只播放一次,播放完成后是否销毁组件")]
    public bool isPlayOnce;
    [Header("播放完成后是否销毁该对象")]
    public bool DestroyOnComplete;
    /// <summary>
    /// Waits for each particle system in turn, polling every 0.05 s, then destroys the object. A
    /// system that gets destroyed during the wait ends its loop.
    /// </summary>
    IEnumerator DelayDo()
    {
        ParticleSystem[] particles = transform.GetComponentsInChildren<ParticleSystem>();
        if (particles != null)
        {
            var wTime = new WaitForSeconds(0.05f);
            foreach (var particleSystem in particles)
            {
                while (particleSystem && particleSystem.isPlaying)
                {
                    yield return wTime;
                }
            }
        }

        Destroy(gameObject);
    }
}
