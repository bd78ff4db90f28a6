/// <summary>
/// A serializable pair of floats holding a point's x and y coordinates.
/// </summary>
[System.Serializable]
public class LinePoint
{
	public float x;
	public float y;

	public LinePoint(float x, float y) {
		this.x = x;
		this.y = y;
	}
}
