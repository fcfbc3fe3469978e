/*
 * Keeps a reference to a UILabel assigned in the Inspector.
 */
using UnityEngine;

public class UI_WaveIndicator : MonoBehaviour
{
    public UILabel waveLabel;

    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }
}
