/*
 * Provides an in-game console that collects each error and exception log with its stack trace and
 * shows them in red in a window. Messages arrive through Unity's log callback, which is subscribed
 * only while the component is enabled. OnGUI draws the window while it is visible; its buttons
 * empty the list or hide the window until the next error arrives.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ErrorListener : MonoBehaviour
{
    private List<string> errors = new List<string>();
    private bool isVisible;
    /// <summary>
    /// Covers the whole screen at the size read when the component is created.
    /// </summary>
    private Rect rect = new Rect(0, 0, Screen.width, Screen.height);
    private Vector2 scrollPosition = Vector2.zero;

    private void OnEnable()
    {
        Application.logMessageReceived += OnLogMessage;
    }

    private void OnDisable()
    {
        Application.logMessageReceived -= OnLogMessage;
    }

    private void OnGUI()
    {
        if (isVisible)
        {
            // GUILayout.Window returns the window's new rect, which is kept for the next frame.
            rect = GUILayout.Window(0, rect, OnWindow, "Console");
        }
    }

    private void OnWindow(int id)
    {
        GUILayout.BeginHorizontal();

        if (GUILayout.Button("Clear", GUILayout.MaxWidth(200)))
        {
            errors.Clear();
        }
        if (GUILayout.Button("Close", GUILayout.MaxWidth(200)))
        {
            isVisible = false;
        }
        GUILayout.EndHorizontal();

        scrollPosition = GUILayout.BeginScrollView(scrollPosition);
        foreach (var msg in errors)
        {
            Color color = GUI.contentColor;
            GUI.contentColor = Color.red;
            GUILayout.TextArea(msg);
            // Restoring the color keeps later GUI drawing from being tinted red.
            GUI.contentColor = color;
        }
        GUILayout.EndScrollView();
    }

    private void OnLogMessage(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception)
        {
            if (!isVisible)
            {
                isVisible = true;
            }
            // The list grows without limit until Clear is pressed.
            errors.Add(string.Format("{0}\n{1}", condition, stackTrace));
        }
    }
}
