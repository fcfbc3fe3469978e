/*
 * A dismissable alert: both buttons hide its object, and buy first calls
 * SKPurchaseCalculator.SendPurchases.
 */
using UnityEngine;

public class Alert_NotEnoughSK : MonoBehaviour
{
    public UILabel messageLabel;

    public void OnBuyClicked()
    {
        SKPurchaseCalculator.SendPurchases();
        gameObject.SetActive(false);
    }

    public void OnCancelClicked()
    {
        gameObject.SetActive(false);
    }
}
