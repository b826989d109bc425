/*
 * Holds a list of unlocked IDs; Now skips an ID already present, and Check tests whether an ID is
 * in the list.
 */
using System.Collections.Generic;

/// <summary>
/// 解锁记录（车、女孩）
/// </summary>
public class UnlockRecord
{
    public List<int> ids = new List<int>();

    public bool Check(int id)
    {
        return ids.Contains(id);
    }

    public void Now(int id)
    {
        if (!ids.Contains(id))
        {
            ids.Add(id);
        }
    }
}
