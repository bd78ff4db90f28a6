/*
 * Saved state of a level: its play objects and star count.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class SavedLevelData {

	public List<SaveGameObject> playObjects;
	public int starsCount;

	public SavedLevelData() {
		playObjects = new List<SaveGameObject>();
	}
}
