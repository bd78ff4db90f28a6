/*
 * Replaces the text on a TextMesh or UI Text with its localized value, treating the text as the
 * lookup key.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationText : MonoBehaviour {
	
	private TextMesh text;
	/// <summary>
	/// Set after the first pass so the translated text is never looked up again as if it were a
	/// key.
	/// </summary>
	private bool isUpdated;

	
	void UpdateText() {
		
		text = GetComponent<TextMesh>();
		if(text != null) {
			text.text = Localizator.instance.GetText(text.text);
		}

		Text textUI = GetComponent<Text>();
		if(textUI != null) {
			textUI.text = Localizator.instance.GetText(textUI.text);
		}

		isUpdated = true;
	}
	
		// Use this for initialization
	void Start () {
	
		if(!isUpdated)
			UpdateText();
	}

	void OnEnable() {
		if(!isUpdated)
			UpdateText();
	}
}
