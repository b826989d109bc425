/*
 * Cycles through every girl ID in ascending order. OnLoad must run first, since it builds the ID
 * list and wires the arrow buttons. OnShow jumps to a given girl and raises checkUnlocked and then
 * switchTo. Arrow clicks step with wrap-around and raise checkUnlocked and then begin. The
 * handlers call Unlock to show or hide the lock mark.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 左右切换女孩
/// </summary>
public class GirlSwitch : MonoBehaviour
{
    public UIButton left;
    public UIButton right;
    // 锁住时显示
    public GameObject lockMark;

    public int targetID;

    public event Action begin;
    public event Action<int> switchTo;
    public event Action<int> checkUnlocked;

    private List<int> ids;
    private int index;

    public void OnLoad()
    {
        ids = new List<int>(CsvTable<Girl>.GetTable().Keys);
        ids.Sort();
        EventDelegate.Add(left.onClick, delegate() { Move(-1); });
        EventDelegate.Add(right.onClick, delegate() { Move(1); });
    }

    public void OnShow(int selected)
    {
        // An ID that is not in the list gives IndexOf -1, which falls back to the first girl; the
        // Girl table must have at least one row.
        index = Mathf.Max(0, ids.IndexOf(selected));
        targetID = ids[index];
        if (checkUnlocked != null)
        {
            checkUnlocked(targetID);
        }
        if (switchTo != null)
        {
            switchTo(targetID);
        }
    }

    public void OnHide()
    {
        targetID = 0;
    }

    public void Unlock(bool unlock)
    {
        lockMark.SetActive(!unlock);
    }

    private void Move(int dir)
    {
        // Adding Count before the modulo keeps the index from going negative: with 4 girls, index
        // 0 and dir -1 give (0-1+4)%4 = 3.
        index = (index + dir + ids.Count) % ids.Count;
        targetID = ids[index];
        if (checkUnlocked != null)
        {
            checkUnlocked(targetID);
        }
        if (begin != null)
        {
            begin();
        }
    }
}
