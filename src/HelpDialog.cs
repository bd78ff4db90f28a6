/*
 * Draws the help lines for GameController.curLevel through DrawHelpLines on Start and on each
 * enable. On disable it destroys every object tagged HelpLines at once.
 */
using UnityEngine;

public class HelpDialog : MonoBehaviour {
	
	void Start () {
		SetHelpSprite();
	}

	void OnEnable() {
		SetHelpSprite();
	}

	void SetHelpSprite() {
		DrawHelpLines.instance.Draw ( GameController.curLevel );
	}

	void OnDisable() {
		GameObject[] hLines = GameObject.FindGameObjectsWithTag ( "HelpLines" );
		foreach ( GameObject l in hLines ) {
			DestroyImmediate ( l );
		}
	}
}
