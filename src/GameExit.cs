/*
 * Escape closes the exit dialog if it is open, otherwise closes the rate dialog, otherwise opens
 * the exit dialog. OnYes quits the application and OnNo hides the exit dialog.
 */
using UnityEngine;

public class GameExit : MonoBehaviour {
	
	// Fields
	public GameObject exitDialog;
	public GameObject rateDialog;

	// Methods
	void Update () {
		if ( Input.GetKeyDown (KeyCode.Escape) ) {
			if ( exitDialog.activeInHierarchy ) {
				exitDialog.SetActive ( false );
			} else if ( rateDialog.activeInHierarchy ) {
				rateDialog.SetActive ( false );
			} else {
				exitDialog.SetActive ( true );
			}
		}
	}

	public void OnYes() {
		Application.Quit ();
	}

	public void OnNo() {
		exitDialog.SetActive ( false );
	}
}
