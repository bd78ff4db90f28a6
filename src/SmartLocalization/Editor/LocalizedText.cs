/*
 * Keeps a Text showing the translation of localizedKey. Start subscribes to language changes and
 * applies the current language at once, and OnDestroy drops the subscription.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
	[RequireComponent(typeof(Text))]
	public class LocalizedText : MonoBehaviour {
		private Text textObject;
		public string localizedKey = "INSERT_KEY_HERE";

		// Use this for initialization
		void Start () {
			textObject = GetComponent<Text>();

			LanguageManager languageManager = LanguageManager.Instance;
			                                                          		
			languageManager.OnChangeLanguage += OnChangeLanguage;
            OnChangeLanguage(languageManager);
        }

        void OnDestroy()
		{
            // Skips unsubscribing when no manager exists.
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }
		
        void OnChangeLanguage(LanguageManager languageManager)
		{
			// Reads through LanguageManager.Instance, not through the manager passed in.
			textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
		}
	}
}
