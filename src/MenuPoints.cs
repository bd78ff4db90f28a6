/*
 * Colours the page-indicator dots of the level menu. Awake collects every child Image in hierarchy
 * order and numbers any PointMenu by its index. UpdateView paints the dot at the given page active
 * and the others passive.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPoints : Singleton<MenuPoints>
{
    Image[] points;
    public Color activeColor = Color.white;
    public Color passiveColor = Color.gray;

    void Awake()
    {
        points = this.transform.GetComponentsInChildren<Image>();

        for (int i = 0; i < points.Length; i++)
        {
            PointMenu p = points[i].GetComponent<PointMenu>();
            if (p != null) p.number = i;
        }
    }

    public void UpdateView(int step)
    {
        // An out-of-range page leaves every colour unchanged.
        if (points == null || step >= points.Length)
        {
            return;
        }

        for (int i = 0; i < points.Length; i++)
        {
            if (i == step) points[i].color = activeColor;
            else points[i].color = passiveColor;
        }
    }
}
