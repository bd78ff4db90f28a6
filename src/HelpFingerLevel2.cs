/*
 * Destroys its object the first time eOnStartDraw is raised, unsubscribing first so the handler
 * does not run again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HelpFingerLevel2 : MonoBehaviour {

	// Methods

	void OnStartDraw( object arg ) {
		EventManager.Unsubscribe ( DrawLineManager.eOnStartDraw, OnStartDraw );
		Destroy ( gameObject );
	}
	
	void Start () {
		EventManager.Subscribe ( DrawLineManager.eOnStartDraw, OnStartDraw );
	}
}
