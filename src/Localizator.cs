/*
 * Keeps a single persistent Localizator that picks a language and answers text lookups through the
 * SmartLocalization language manager.
 */
using UnityEngine;
using SmartLocalization;

public class Localizator : MonoBehaviour {
	public static Localizator instance;
	private LanguageManager languageManager;
	public string language = "en";  // По умолчанию

	void Awake() {

		// A second copy destroys its own object, so the first instance survives scene loads.
		if (instance != null) {
			Destroy (this.gameObject);
			return;
		} else {
			instance = this;
		}
		DontDestroyOnLoad (this);
	}

	
	private string GetCurrentLanguage() {
		// With the default of en this returns en; the system language is checked only when the
		// field is set empty.
		if (language != string.Empty) {
			return language;
		}
		else if (Application.systemLanguage == SystemLanguage.Russian)
			return "ru";
		else
			return "en";
	}
	// Use this for initialization
	void Start () {
	
		languageManager = LanguageManager.Instance;
		languageManager.ChangeLanguage (GetCurrentLanguage());
	}


	public string GetText(string key) {
		// Lookups can arrive before Start has run, so the manager is set up lazily here.
		if (languageManager == null)
			Start ();
		return languageManager.GetTextValue (key);
	}

}
