/*
 * Logs through Unity, but calls compile away where ACTIVE_DEBUG isn't defined.
 */
using System.Diagnostics;
using UnityEngine;

public class DebugX
{
    [Conditional("ACTIVE_DEBUG")]
    public static void Log(object msg)
    {
        UnityEngine.Debug.Log(msg);
    }
}
