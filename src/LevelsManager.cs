/*
 * Numbers level buttons by walking each child screen and its children in hierarchy order, giving
 * every LevelsUI the next number from 1; two screens of 15 buttons get 1 to 15 and 16 to 30.
 */
using UnityEngine;

public class LevelsManager : MonoBehaviour {

    Transform screen;
    GameObject level;
	void Start () {
        int num = 1;
        for (int i = 0; i < transform.childCount; i++)
        {
            screen = transform.GetChild(i);
            for (int ii = 0; ii < screen.childCount; ii++)
            {
                level = screen.GetChild(ii).gameObject;
                LevelsUI lui = level.GetComponent<LevelsUI>();
                // Children without LevelsUI are skipped and use no number.
                if (lui != null)
                {
                    lui.levelNumber = num;
                    num++;
                }
            }
        }
	}
}
