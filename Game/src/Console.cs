/*
 * Gathers every Unity log message into a newest-first list capped by screen height, and counts
 * frames per real-time second into an FPS label; the backquote key flips a visibility flag.
 */
using UnityEngine;

internal class Console : MonoBehaviourSingleton<Console>
{
    private Rect buttonRect;
    private Rect textRect;

    private readonly Color[] Colors = {
        Color.red, Color.red, Color.yellow, Color.white, Color.red
    };

    private int maxCount = 0;
    private string fpsText;

    private LogList logs = new LogList();

    private int fps = 0, framesCount = 0;
    private float lastUpdate = 0;

    private bool isVisible = true;

    private void Awake()
    {
        Application.RegisterLogCallback(this.LogCallback);

        buttonRect.Set(Screen.width - 220, 20, 60, 30);
        textRect.Set(30, 0, Screen.width - 30f, 21);
        // At a 1080-pixel screen, (1080 - 70) / 21 = 48.09 truncates to 48, so maxCount is 47.
        maxCount = (int)((Screen.height - 40 - 30) / textRect.height) - 1;
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.BackQuote) == true)
            this.isVisible = !this.isVisible;

        // Real time is used, so Time.timeScale does not affect the count.
        if (Time.realtimeSinceStartup - lastUpdate >= 1)
        {
            lastUpdate = Time.realtimeSinceStartup;
            fps = framesCount;
            framesCount = 0;

            this.fpsText = "FPS : " + this.fps;
        }

        ++framesCount;
    }

    private void LogCallback(string Condition, string StackTrace, LogType Type)
    {
        // Trimming happens before adding, so the list settles at maxCount + 1 entries.
        if (this.logs.Count > this.maxCount)
            this.logs.RemoveLast();

        // Warnings keep only the message; other types append the stack trace in brackets, with
        // newlines turned into spaces.
        Log newLog = new Log() { Text = Condition + (Type == LogType.Warning ? string.Empty : (string.IsNullOrEmpty(StackTrace) == true ? string.Empty : " [" + StackTrace.Replace('\n', ' ') + "]")), Type = Type };
        this.logs.AddFirst(newLog);
    }

    private struct Log
    {
        public string Text;
        public LogType Type;
    }

    private class LogList : System.Collections.Generic.LinkedList<Log> { }
}
