/*
 * A menu button that scrolls the menu to its own number when clicked.
 */
using UnityEngine;

public class PointMenu : MonoBehaviour {

	public int number;

	
	public void OnClick() {
		ScrollMenu.instance.SetPosition (number);
	}
}
