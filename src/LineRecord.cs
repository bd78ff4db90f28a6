/*
 * One recorded line, stored as the list of its points, for XML serialization.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

[XmlRoot("DrawCollection")]
public class LineRecord
{
	public List<Vector3> line;
}
