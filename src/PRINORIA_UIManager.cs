/*
 * Component with no behaviour; its only method, Start, is empty.
 */
using UnityEngine;

public class PRINORIA_UIManager : MonoBehaviour
{
    private void Start()
    {
    }
}
