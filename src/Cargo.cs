/*
 * Registers its GameObject as the controller's cargo when a controller exists.
 */
using UnityEngine;

public class Cargo : MonoBehaviour {

    // Use this for initialization
    void Start () {

        if (GameController.instance != null) GameController.instance.cargo = gameObject;
	
	}
	
}
