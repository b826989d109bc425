/*
 * One property row of the girl screen. Ready builds a fixed row of tech points, Load shows how
 * many the girl can have and has, and Highlight marks the next one.
 */
using UnityEngine;

public class UIGirlProperty : MonoBehaviour
{
    public UILabel boostLabel;
    public Transform start;

    public int lv { get { return cur; } }

    private int cur;
    private TechPoint[] points;

    public void Ready(UIGirl ui)
    {
        int max = ui.MaxLevel;
        points = new TechPoint[max];
        GameObject _start = start.gameObject;
        for (int i = 0; i < max; i++)
        {
            GameObject obj = NGUITools.AddChild(_start, ui.tpPrefab);
            Transform tran = obj.transform;
            // Points are spaced along x; with width 35 the third point sits at 70.
            tran.localPosition = i * Vector3.right * ui.TechPointWidth;
            points[i] = obj.GetComponent<TechPoint>();
            points[i].OnLoad();
        }
    }

    public void Load(int max, int cur, string msg)
    {
        this.cur = cur;
        for (int i = 0; i < points.Length; i++)
        {
            points[i].SetVisible(i < max);
            points[i].Enable(i < cur);
        }
        boostLabel.text = msg;
    }

    public void Highlight()
    {
        // cur is the first point not yet enabled, so this marks the next level; cur must be below
        // the point count.
        int i = cur;
        points[i].SetVisible(true);
        points[i].HighLight();
    }

    public void Upgrade()
    {
        if (cur < points.Length)
        {
            points[cur].Enable(true);
        }
    }
}
