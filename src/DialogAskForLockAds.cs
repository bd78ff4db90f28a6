/*
 * On each enable, shows the ads offer: the current text is localized as a key and the first SKU
 * detail is appended, or a fixed English line is shown when no SKU details exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogAskForLockAds : MonoBehaviour {

    private Text text;

    private void OnEnable()
    {
        text = GetComponent<Text>();
        if (text == null) return;
        if (InAppBilling.skuDetails != null)
        {
            text.text = Localizator.instance.GetText(text.text) + " " + InAppBilling.skuDetails[0] + " !";
        }
        else
        {
            text.text = "You can block ads just for $0.99 !";
        }
    }
}
