/*
 * Fills a dialog's message and its two button captions in one call.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogMessageUI : MonoBehaviour
{
	public Text dialogText; // Текст диалога
	public Text buttonGrayText;
	public Text buttonBlueText;
	
	public void ShowMessage(string msg, string buttonGrayMsg, string buttonBlueMsg) {
		buttonGrayText.text = buttonGrayMsg;
		buttonBlueText.text = buttonBlueMsg;
		dialogText.text = msg;
	}

}
