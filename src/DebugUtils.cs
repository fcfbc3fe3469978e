/*
 * Assert throws a plain exception on false; calls are dropped unless DEBUG is defined.
 */
using UnityEngine;
using System.Diagnostics;

public class DebugUtils
{
    [Conditional ("DEBUG")]
    public static void Assert(   bool condition)
    {
        if (!condition)
        {
            throw new System.Exception();
        }
    }


}
