/*
 * Input handlers expose a single parameterless Update method for their owners to call.
 */
using UnityEngine;

public interface IInput
{
    void Update();
}
