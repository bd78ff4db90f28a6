/*
 * Makes its Button interactable only while InAppBilling.skuDetails is non-null. It checks again on
 * Start, on every enable and on each billing data update event, and it unsubscribes from that
 * event on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBuy : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        UpdateView();
        EventManager.Subscribe(InAppBilling.eBillingDataUpdate, OnBillingEnable);
    }

    void OnEnable()
    {
        UpdateView();
    }

    private void OnBillingEnable(object arg)
    {
        UpdateView();
    }

    void OnDestroy()
    {
        EventManager.Unsubscribe(InAppBilling.eBillingDataUpdate, OnBillingEnable);
    }

    void UpdateView()
    {
        Button button = GetComponent<Button>();
        button.interactable = (InAppBilling.skuDetails != null);
    }

}
