/*
 * On each enable, shows the ads offer: the text found at the first enable is localized as a key and
 * the first SKU detail is appended, or a fixed English line is shown when no SKU details exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogAskForLockAds : MonoBehaviour {

    private Text text;
    private string key;

    private void OnEnable()
    {
        text = GetComponent<Text>();
        if (text == null) return;
        if (key == null) key = text.text;
        if (InAppBilling.skuDetails != null)
        {
            text.text = Localizator.instance.GetText(key) + " " + InAppBilling.skuDetails[0] + " !";
        }
        else
        {
            text.text = "You can block ads just for $0.99 !";
        }
    }
}
