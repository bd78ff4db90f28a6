/*
 * Places a hint object over the object tagged rightButton and keeps it until the player starts
 * moving right or the game ends. Start subscribes two EventManager handlers. Each exit path
 * unsubscribes them before the object goes, and OnDestroy repeats this, so no handler outlives the
 * object.
 */
using UnityEngine;

public class FingerFlash : MonoBehaviour {

	void OnStartMoveButton( object arg ) {
		DurectionTruck direction = (DurectionTruck)arg;
		// Starting a move in any other direction leaves the hint in place.
		if (DurectionTruck.right == direction) {
			EventManager.Unsubscribe (GameUIHandle.eOnStartMoveButton, OnStartMoveButton);
			EventManager.Unsubscribe (GameController.eEndGame, OnEndGame);
			Destroy (gameObject);
		}
	}

	void OnEndGame( object arg ) {
		EventManager.Unsubscribe (GameController.eEndGame, OnEndGame);
		if (null != gameObject) {
			Destroy (gameObject);
		}
	}

	void Start () {
		var pos = GameObject.FindGameObjectWithTag ( "rightButton" );
		transform.position = pos.transform.position;
		EventManager.Subscribe (GameUIHandle.eOnStartMoveButton, OnStartMoveButton);
		EventManager.Subscribe (GameController.eEndGame, OnEndGame);
	}
	
	void OnDestroy() {
		EventManager.Unsubscribe (GameUIHandle.eOnStartMoveButton, OnStartMoveButton);
		EventManager.Unsubscribe (GameController.eEndGame, OnEndGame);
	}

}
