/*
 * Runs an end-of-game countdown and a save and restore of drawn lines through one SaveGameManager.
 * Reaching the target starts a three-second counter. Dropping the target cancels it and unlocks
 * input. Finishing it marks the game over, grabs a screenshot and opens the end dialog. Each
 * finished line is recorded in sgm; saving keeps its string form in sData and restoring rebuilds
 * from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

public class GameSceneManager : Singleton< GameSceneManager > {
	
	// Fields
	public SaveGameManager sgm;
	public static string eOnGameRestore = "eOnGameRestore";
	public static string eOnGameSave = "eOnGameSave";
	public GameObject startMessage;
	public FlashMessage flashMessage;
	public GameObject endGameDialog;
	string sData;
	bool isDropTarget;
	bool isGameEnd;

	// Methods
	void Awake() {
		sgm = new SaveGameManager ();
		isGameEnd = false;
	}

	IEnumerator coOnGameEnd() {
		// The grab is requested one frame before the dialog and screenshot are shown.
		Screenshoot.instance.grab = true;
		yield return 0;
		endGameDialog.SetActive ( true );
		Screenshoot.instance.ShowScreenshoot ();
		yield return 0;
	}

	IEnumerator coEndGameCounter() {
		DrawLineManager.instance.lockInput = true;
		// The drop flag is checked before each digit, and once more after the last one-second
		// wait.
		for ( int i = 1; i <= 3; i++ ) {
			if ( isDropTarget ) {
				break;
			}
			EndGameCounter.instance.ShowDigit ( i );
			yield return new WaitForSeconds ( 1 );
		}
		if ( !isDropTarget ) {
			isGameEnd = true;
			StartCoroutine ( coOnGameEnd () );
		} else {
			DrawLineManager.instance.lockInput = false;
		}
	}

	void OnTarget( object arg) {
		// Once the game has ended, further target events are ignored.
		if ( false == isGameEnd ) {
			StopAllCoroutines();
			isDropTarget = false;
			StartCoroutine ( coEndGameCounter () );
		}
	}

	void OnDropTarget( object arg ) {
		isDropTarget = true;
	}

	void Start() {
		EventManager.Subscribe ( DrawLineManager.eOnstopDraw, OnNewLineObject );
		EventManager.Subscribe ( TargetPosition.eOnTarget, OnTarget );
		EventManager.Subscribe (TargetPosition.eOnDropTarget, OnDropTarget);
		startMessage.SetActive ( true );
	}
	
	public void OnSaveGame() {
		flashMessage.text.text = "Saving...";
		flashMessage.gameObject.SetActive ( true );
		sData = sgm.ToString ();
		EventManager.SetEvent ( eOnGameSave, sgm );
	}
	
	void OnNewLineObject ( object arg ) {
		sgm.NewLineObject( (List<Vector3>)arg, DrawLineManager.instance.goLine );
	}
	
	public void OnRestoreGame() {
		// A restore before any save does nothing.
		if ( null != sData ) {
			flashMessage.text.text = "Loading...";
			flashMessage.gameObject.SetActive ( true );
			// Existing lines are removed before loading, so restored lines do not stack on current
			// ones.
			sgm.DestroyLineObjects();
			sgm.FromString( sData );
			sgm.RestoreObjects();
			EventManager.SetEvent ( eOnGameRestore, sgm );
		}
	}
}
