/*
 * Extension helpers for transforms, game objects, UI images, materials, events and audio sources.
 * The position setters replace one or two world-space coordinates and keep the rest, and the child
 * finders search by name or by prefix. The color helpers scale, shift or replace channels while
 * keeping alpha. PlayWithFadeIn uses DOTween to fade a clip that is already assigned out before
 * fading the new one in.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class UnityExtensions
{
    public static void SetX(this Transform trans, float x)
    {
        // World-space position; for a parented transform this differs from the local position
        // shown in the Inspector.
        trans.position = new Vector3(x, trans.position.y, trans.position.z);
    }

    public static void SetY(this Transform trans, float y)
    {
        trans.position = new Vector3(trans.position.x, y, trans.position.z);
    }

    public static void SetZ(this Transform trans, float z)
    {
        trans.position = new Vector3(trans.position.x, trans.position.y, z);
    }

    public static void SetXZ(this Transform trans, float x, float z)
    {
        trans.position = new Vector3(x, trans.position.y, z);
    }

    public static T FindChildComponent<T>(this Transform trans, string objName)
    {
        if (string.IsNullOrEmpty(objName))
        {
            return default(T);
        }
        // Find searches only the direct children unless given a path such as "Panel/Button".
        var go = trans.Find(objName);
        if (!go)
        {
            return default(T);
        }
        // Returns null when the found child has no T component.
        return go.GetComponent<T>();
    }

    public static List<T> FindChildComponentsByPrefix<T>(this Transform trans, string objName) where T : UnityEngine.Object
    {
        List<T> components = new List<T>();
        // true includes inactive children; the search also includes the components on trans
        // itself.
        trans.GetComponentsInChildren<T>(true, components);
        List<T> result = new List<T>(components.Count);
        for (int i = 0; i < components.Count; i++)
        {
            var com = components[i];
            // StartsWith is case- and culture-sensitive; an empty prefix matches every component.
            if (com.name.StartsWith(objName))
            {
                result.Add(com);
            }
        }
        return result;
    }

    public static void DestroyChildren(this Transform trans)
    {
        foreach (Transform child in trans)
        {
            // Destroy takes effect at the end of the frame, so the children are still counted
            // until then, and destroying while iterating the transform does not disturb the loop.
            Object.Destroy(child.gameObject);
        }
    }

    public static T FindChildComponent<T>(this GameObject go, string objName)
    {
        return go.transform.FindChildComponent<T>(objName);
    }

    public static List<T> FindChildComponentsByPrefix<T>(this GameObject go, string objName) where T : UnityEngine.Object
    {
        return go.transform.FindChildComponentsByPrefix<T>(objName);
    }

    public static void DeactivateOthers(this GameObject go, string exceptName = "")
    {
        // Only direct children change; go itself keeps its state.
        foreach (Transform child in go.transform)
        {
            // With the default empty exceptName every child is deactivated, except a child whose
            // name is empty.
            if (child.name == exceptName) { continue; }
            child.gameObject.SetActive(false);
        }
    }

    public static void ActivateOthers(this GameObject go, string exceptName = "")
    {
        foreach (Transform child in go.transform)
        {
            if (child.name == exceptName) { continue; }
            child.gameObject.SetActive(true);
        }
    }

    public static void DestroyChildren(this GameObject go)
    {
        go.transform.DestroyChildren();
    }

    public static void MultiplyRgbKeepAlpha(this Image img, float factor)
    {
        var alpha = img.color.a;
        // Color * float scales alpha too, so alpha is restored: (1, 0.5, 0.2, 0.8) * 0.5 gives
        // (0.5, 0.25, 0.1) with alpha still 0.8.
        Color color = img.color * factor;
        color.a = alpha;
        img.color = color;
    }

    public static void BrightenColor(this Image img, float brightness)
    {
        Color color = img.color;
        // Adds the same amount to each channel without clamping, so 0.9 + 0.2 stores 1.1.
        color.r += brightness;
        color.g += brightness;
        color.b += brightness;
        img.color = color;
    }

    public static void SetAlpha(this Image img, float alpha)
    {
        Color color = img.color;
        color.a = alpha;
        img.color = color;
    }

    public static void MultiplyRgbKeepAlpha(this Material mat, float factor)
    {
        var alpha = mat.color.a;
        Color color = mat.color * factor;
        color.a = alpha;
        mat.color = color;
    }

    /// <summary>
    /// The factor replaces the value (the brightness); the original alpha is kept.
    /// </summary>
    public static void SetBrightnessHsv(this Material mat, float factor)
    {
        // RGBToHSV gives hue, saturation and value; the value is dropped and replaced by factor,
        // so factor 0.5 on pure red gives (0.5, 0, 0).
        Color.RGBToHSV(mat.color, out var H, out var S, out var _);
        var V = factor;
        Color color = Color.HSVToRGB(H, S, V);
        color.a = mat.color.a;
        mat.color = color;
    }



    public static int ToInt(this ValueEnum a)
    {
        return (int)a;
    }

    public static void ReplaceListener(this UnityEngine.Events.UnityEvent events, UnityAction action)
    {
        // RemoveAllListeners removes only listeners added from code; ones set in the Inspector
        // stay.
        events.RemoveAllListeners();
        events.AddListener(action);
    }

    public static T GetOrAddComponent<T>(this Component component) where T : Component
    {
        T t = component.GetComponent<T>();
        // Unity's overloaded == makes a destroyed component count as missing, so a new one is
        // added.
        if (t == null)
        {
            t = component.gameObject.AddComponent<T>();
        }
        return t;
    }

    public static void PlayWithFadeIn(this AudioSource source, AudioClip clip, bool isMute, float volume = 1f, float fadeDuration = 2f)
    {
        // The closure captures volume, so muting sets it to zero for this fade only.
        TweenCallback beginFade = () =>
        {
            source.clip = clip;
            // Starting at zero volume lets the new clip fade in.
            source.volume = 0f;
            source.Play();
            if (isMute)
            {
                volume = 0f;
            }
            source.DOFade(volume, fadeDuration);
        };

        // With a clip already assigned, the old one fades to silence over fadeDuration before the
        // swap, so the defaults take 4 seconds in all; a source with no clip starts the new one at
        // once.
        if (source.clip)
        {
            source.DOFade(0f, fadeDuration).onComplete = beginFade;
        }
        else
        {
            beginFade();
        }
    }
}
