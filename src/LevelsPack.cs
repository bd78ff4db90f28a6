/*
 * Lays out copies of LevelIco in a grid starting at firstPosition, moving right by step.x per
 * column and down by step.y per row; with the defaults and firstPosition (0, 0), that makes 15
 * icons, the last at (6, -4).
 */
using UnityEngine;

public class LevelsPack : MonoBehaviour {

    public GameObject LevelIco;
    public Vector2 firstPosition;
    public int rows = 3;
    public int columns = 5;
    public Vector2 step=new Vector2(1.5f,2);
    
	void Start () {
        Vector2 curStep = firstPosition;
        for (int row = 0; row < rows; row++)
        {
            curStep.x = firstPosition.x;
            for (int column = 0; column < columns; column++)
            {
                Instantiate(LevelIco, curStep, LevelIco.transform.rotation);
                curStep.x += step.x;
            }
            curStep.y -= step.y;
        }
	}
}
