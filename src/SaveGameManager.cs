/*
 * Keeps the lines drawn in a scene with their objects, turns them and the stars into text and
 * back, and rebuilds them through DrawLineManager.BuildLine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SaveGameManager {

	/// <summary>
	/// linePoints and lineObjects are parallel lists in which entry i of each describes the same
	/// line, so they are always added to and cleared together.
	/// </summary>
	List<List<Vector3>> linePoints = new List<List<Vector3>>();
	List<GameObject> lineObjects = new List<GameObject>();
	SavedLevelData data;

	public void NewLineObject( List<Vector3> points, GameObject lineObject ) {
		linePoints.Add ( points );
		lineObjects.Add ( lineObject );
	}

	public override string ToString() {
		SavedLevelData saved = new SavedLevelData ();
		saved.starsCount = GameController.countStars;
		for ( int i = 0; i < lineObjects.Count; i++ ) {
			// A line whose object has been destroyed is left out, so its points never reach the
			// saved text.
			if ( !lineObjects [ i ] ) {
				continue;
			}
			SaveGameObject sgo = new SaveGameObject ();
			foreach ( Vector3 p in linePoints [ i ] ) {
				sgo.points.Add ( new LinePoint ( p.x, p.y ) );
			}
			Transform t = lineObjects [ i ].transform;
			sgo.x = t.position.x;
			sgo.y = t.position.y;
			// Only x, y and the z rotation are kept, so z position, x and y rotation and scale are
			// not saved.
			sgo.rotation = t.eulerAngles.z;
			saved.playObjects.Add ( sgo );
		}

		BinaryFormatter bf = new BinaryFormatter ();
		using ( MemoryStream stream = new MemoryStream () ) {
			bf.Serialize ( stream, saved );
			// The text is the Base64 form of a BinaryFormatter stream, which FromString turns back
			// into SavedLevelData.
			return Convert.ToBase64String ( stream.ToArray () );
		}
	}

	public void FromString( string text ) {
		BinaryFormatter bf = new BinaryFormatter ();
		using ( MemoryStream stream = new MemoryStream ( Convert.FromBase64String ( text ) ) ) {
			// This only stores the parsed data. RestoreObjects reads it afterwards and needs it
			// set.
			data = (SavedLevelData)bf.Deserialize ( stream );
		}
	}

	public void DestroyLineObjects() {
		foreach ( GameObject go in lineObjects ) {
			if ( go ) {
				GameObject.Destroy ( go );
			}
		}
		linePoints.Clear ();
		lineObjects.Clear ();
	}

	public void RestoreObjects() {
		foreach ( SaveGameObject sgo in data.playObjects ) {
			// Each rebuilt line is registered again with its saved points, so a later ToString
			// saves it again. The star count is restored only after every line has been built.
			GameObject go = DrawLineManager.instance.BuildLine ( sgo );
			NewLineObject ( sgo.GetLinePoints (), go );
		}
		GameController.countStars = data.starsCount;
	}
}
