/*
 * Hazard variant whose trigger handling is exactly that of the base class.
 */
using UnityEngine;

public class Hazard_Slow : Hazard 
{
    protected override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
    }
}
