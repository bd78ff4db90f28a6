/*
 * Collects every finished drawn line into a container that can be saved or loaded per level.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecorderDrawLines : Singleton<RecorderDrawLines> {

	public LinesContainer container;


	/// <summary>
	/// Each stop-draw event carries the finished line's points, wrapped as one record.
	/// </summary>
	private void OnNewLine(object arg) {
		
		List<Vector3> line     = (List<Vector3>)arg;
		LineRecord record      = new LineRecord();
		record.line            = line;
		container.lines.Add(record);


	}
	// Use this for initialization
	void Start () {
		container = new LinesContainer();
		EventManager.Subscribe(DrawLineManager.eOnstopDraw, OnNewLine);
	}
	
	public void Reset() {
		container = new LinesContainer();
	}

	/// <summary>
	/// Unsubscribing stops the event manager from calling back into a destroyed object.
	/// </summary>
	void OnDestroy() {
		EventManager.Unsubscribe(DrawLineManager.eOnstopDraw, OnNewLine);
	}
	
	public void SaveLines(int level) {
		if(container == null)
			Reset ();
		container.Save(level);

	}
	
	public void ReadLines(int level) {
		// Starting from a fresh container means Read fills an empty list.
		Reset ();
		container.Read(level);
		
	}
}
