/*
 * Keeps the last 30 log messages and their types as Unity's log callback delivers them. It draws
 * them as coloured labels whenever ShowConsole calls its GUI hook.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 屏幕日志控制台：收集日志，ShowConsole 打开时画在屏幕上（最新的在最下面）
/// </summary>
public class ConsoleDisplay
{
    private const int MaxLines = 30;
    private const int LineHeight = 20;

    private static ConsoleDisplay instance;

    private readonly List<string> lines = new List<string>();
    private readonly List<LogType> types = new List<LogType>();
    private readonly GUIStyle style = new GUIStyle();

    /// <summary>
    /// 取得（第一次时创建）控制台，并挂到 ShowConsole 的绘制回调上
    /// </summary>
    public static ConsoleDisplay Instance()
    {
        if (instance == null)
        {
            instance = new ConsoleDisplay();
            Application.RegisterLogCallback(instance.HandleLog);
            // The draw hook is attached only if ShowConsole exists on the first call; later calls
            // do not try again.
            if (ShowConsole.Instance != null)
            {
                ShowConsole.Instance.onGUI += instance.OnGUI;
            }
        }
        return instance;
    }

    private void HandleLog(string condition, string stackTrace, LogType type)
    {
        lines.Add(condition);
        types.Add(type);
        if (lines.Count > MaxLines)
        {
            // Both lists stay index-aligned, and dropping the oldest entry from each caps them at
            // 30. For example, the 31st message evicts the first.
            lines.RemoveAt(0);
            types.RemoveAt(0);
        }
    }

    private void OnGUI()
    {
        style.fontSize = LineHeight - 4;
        for (int i = 0; i < lines.Count; i++)
        {
            // Plain logs are white and warnings yellow; errors, asserts and exceptions are red.
            style.normal.textColor = types[i] == LogType.Log ? Color.white : (types[i] == LogType.Warning ? Color.yellow : Color.red);
            GUI.Label(new Rect(40, 10 + i * LineHeight, Screen.width - 50, LineHeight), lines[i], style);
        }
    }
}
