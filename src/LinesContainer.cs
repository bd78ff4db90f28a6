/*
 * Writes a level's recorded lines to XML and reads them back, with each level's data in a file
 * named help plus the level number.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Text;

[XmlRoot("MonsterCollection")]
public class LinesContainer {
	[XmlArray("Lines"), XmlArrayItem("Points")]
	public List<LineRecord> lines = new List<LineRecord>();


	public void Save(int level) {
		
		// The path is relative to the working directory, so saving lands in the project's
		// Resources folder only when run from the project root.
		string path = "Assets/Resources/Help/help" + level.ToString();
		
		XmlSerializer serializer = new XmlSerializer(typeof(LinesContainer));
		FileStream stream = new FileStream(path, FileMode.Create);
		StreamWriter writer = new StreamWriter(stream, System.Text.Encoding.UTF8);
		
		serializer.Serialize(writer, this);
		stream.Close();
	}

	/// <summary>
	/// Resources.Load paths are relative to a Resources folder and take no file extension, so this
	/// matches the folder Save writes into.
	/// </summary>
	string helpPath = "Help/";

	public void Read(int level) {
		string fullPath = helpPath + "help" + level.ToString();

		// If no resource exists for the level, asset is null and the next step throws.
		TextAsset asset = Resources.Load(fullPath) as TextAsset;

		Encoding encoding = Encoding.UTF8;
		byte[] encodeBytes = encoding.GetBytes (asset.text);

		XmlSerializer serializer = new XmlSerializer (typeof(LinesContainer));
		
		MemoryStream stream = new MemoryStream (encodeBytes);
		
		LinesContainer container = serializer.Deserialize (stream) as LinesContainer;
		// The whole list is replaced, not merged, so earlier lines are dropped.
		lines = container.lines;
		stream.Close ();
		
		
	}
}
