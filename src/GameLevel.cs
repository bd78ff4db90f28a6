/*
 * Gathers every object tagged LevelShape into levelShapes, one entry each in found order. ToShape
 * returns a new StaticShape without reading the object.
 */
using UnityEngine;

public class GameLevel : ScriptableObject {

	// Fields
	public StaticShape[] levelShapes;
	
	// Methods
	StaticShape ToShape( GameObject go ) {
		return new StaticShape();
	}

	public void Build() {
		GameObject[] shapes = GameObject.FindGameObjectsWithTag ( "LevelShape" );
		levelShapes = new StaticShape[shapes.Length];
		for ( int i = 0; i < shapes.Length; i++ ) {
			levelShapes[ i ] = ToShape ( shapes [ i ] );
		}
		
	}
	
}
