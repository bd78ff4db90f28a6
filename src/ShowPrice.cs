/*
 * Shows the price string stored at index indx of InAppBilling.skuDetails on this object's Text. It
 * fills the text each time the object is enabled and again whenever the billing data update event
 * fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowPrice : MonoBehaviour {
    public int indx;
    Text text;

	void Start () {
        text = GetComponent<Text>();
        EventManager.Subscribe(InAppBilling.eBillingDataUpdate, OnBillingDataUpdate);
	}

    private void OnEnable()
    {
        text = GetComponent<Text>();
        if (InAppBilling.skuDetails != null)
            text.text = InAppBilling.skuDetails[indx];
    }

    void OnBillingDataUpdate(object arg)
    {
        if (text != null && InAppBilling.skuDetails != null)
        text.text = InAppBilling.skuDetails[indx];
    }

    private void OnDestroy()
    {
        EventManager.Unsubscribe(InAppBilling.eBillingDataUpdate, OnBillingDataUpdate);
    }
}
