/*
 * Gives child i the level number from plus i, so with from 16 the children get 16, 17 and so on;
 * every child needs a LevelsUI.
 */
using UnityEngine;

public class LevelsScreen : MonoBehaviour {

    public int from = 1;
	// Use this for initialization
	void Start () {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<LevelsUI>().levelNumber = i+from;
        }
	}
}
