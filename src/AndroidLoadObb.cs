/*
 * A component with an empty Start; attaching it changes no behaviour.
 */
using UnityEngine;

public class AndroidLoadObb : MonoBehaviour
{
    private void Start()
    {
    }
}
