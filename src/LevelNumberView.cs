/*
 * Shows GameController.curLevel in this object's Text once, when it starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNumberView : MonoBehaviour {

	void Start () {
        Text view = GetComponent<Text>();
        view.text = GameController.curLevel.ToString();
	}
}
