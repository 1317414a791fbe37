/*
 * Debug helpers: Assert pauses the editor on a false flag, and calls to it are compiled out unless
 * the DEV_BUILD symbol is defined.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class Development
{
    public const string DEVELOPMENT_BUILD = "DEV_BUILD";

    [Conditional(DEVELOPMENT_BUILD)]
    static public void Assert(bool Flag, string Text = "")
    {
        if (Flag == true)
            return;

        if (string.IsNullOrEmpty(Text) == false)
            Debug.LogError("ASSERTION FAILED : " + Text);

        Debug.Break();
    }

    static public void SafeCall(Action Function)
    {
        Function();
    }
}
