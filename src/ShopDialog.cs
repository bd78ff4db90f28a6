/*
 * Prepares the shop buttons: it hides the ad-removal offer once ads are off, labels each offer
 * with its localized name and price, and enables restoring purchases only for a player without
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopDialog : Singleton<ShopDialog> {

	public Button[] shopButtons;
	bool isTextUpdated;
	public Button restore;


	void Start () {
		UpdateView ();
	}
	
	void OnEnable () {

		UpdateView ();
		
	}
	
	public void OnRestorePurchases() {
		if (PlayerData.isHaveBilling == false)
			InAppBilling.Instance.RestorePurchases ();
	}

	/// <summary>
	/// Returns the first Text under the object whose content is not Buy, taken as the offer's
	/// label, or null when there is none.
	/// </summary>
	Text FindTextField(GameObject go) {
		// Ищем текстовое поле
		Text[] texts = go.GetComponentsInChildren<Text> ();
		foreach (Text t in texts) {
			if (t.text != "Buy")
				return t;
		}
		return null;
	}
	
	
	public void UpdateView 	() {

		// Button 0 is hidden when ads are not active.
		if (!PlayerData.isAds)
			shopButtons[0].gameObject.SetActive(false);
		
		if (!isTextUpdated) {
			Text[] shopButtonsText = new Text[shopButtons.Length];
		for (int i = 0; i < shopButtonsText.Length; i++) {
			// Labels are looked up on each button's parent, and price i is paired with button i.
			shopButtonsText[i] = FindTextField(shopButtons[i].transform.parent.gameObject);
				if (InAppBilling.skuDetails != null)
					shopButtonsText[i].text = Localizator.instance.GetText(shopButtonsText[i].text) + " (" + InAppBilling.skuDetails[i] + ")";
		}
			// Stays false until prices are loaded, so the labels are rebuilt on later enables
			// until the prices arrive and then left alone.
			isTextUpdated = InAppBilling.skuDetails != null;
			
		}
		// Блокируем кнопку восстановления покупок, если у пользователя уже есть покупка
		if (restore != null) {
			restore.interactable = !PlayerData.isHaveBilling;
		}

	}
	
	public void OnShopButton(int i) {
		InAppBilling.Instance.OnClickBuy (i);
	}
	
	
}
