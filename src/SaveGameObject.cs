/*
 * One drawn line as saved: its raw points and where its object lies now.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SaveGameObject {

	public List<LinePoint> points = new List<LinePoint>();
	public float x;
	public float y;
	public float rotation;

	public List<Vector3> GetLinePoints() {
		List<Vector3> result = new List<Vector3>();
		foreach ( LinePoint p in points ) {
			result.Add ( new Vector3 ( p.x, p.y, 0 ) );
		}
		return result;
	}
}
