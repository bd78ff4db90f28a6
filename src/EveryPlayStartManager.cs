/*
 * Wraps the static Everyplay.Show call in an instance method.
 */
using UnityEngine;

public class EveryPlayStartManager : MonoBehaviour {	

	public void Show(){
		Everyplay.Show ();
	}
}
