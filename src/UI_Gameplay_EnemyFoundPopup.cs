/*
 * Popup component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class UI_Gameplay_EnemyFoundPopup : MonoBehaviour
{
    private void Start()
    {
    }


    private void Update()
    {
    }
}
