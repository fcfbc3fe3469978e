/*
 * Shader entries expose a settable queue order, a name and an enabled flag.
 */
using UnityEngine;

public interface IPPShaderInterface
{
    int QueueOrder
    {
        get;
        set;
    }

    string Name
    {
        get;
        set;
    }

    bool Enabled
    {
        get;
        set;
    }
}
