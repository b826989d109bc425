/*
 * Girl save data. Init unlocks every girl that UnlockSearch says needs no unlock. Own adds an
 * OwnGirl at level 1 with an empty property-level array, only once per ID, and marks the girl
 * unlocked every time. Record overwrites an owned girl's progress.
 */
using System.Collections.Generic;

/// <summary>
/// 女孩存档：解锁、拥有、等级、选中
/// </summary>
public class GirlSave : SaveBase
{
    public UnlockRecord unlock = new UnlockRecord();
    public List<OwnGirl> owns = new List<OwnGirl>();
    public int selected;

    public override void Init()
    {
        base.Init();
        // 没有解锁条件的女孩直接解锁
        foreach (int id in CsvTable<Girl>.GetTable().Keys)
        {
            if (!UnlockSearch.instance.girl.IsNeedUnlock(id))
            {
                unlock.Now(id);
            }
        }
    }

    public OwnGirl FindOwn(int girlId)
    {
        // Returns the first entry with this ID, or null.
        return owns.Find(one => one.id == girlId);
    }

    public void Own(int girlId)
    {
        if (FindOwn(girlId) == null)
        {
            OwnGirl girl = new OwnGirl();
            girl.id = girlId;
            girl.lv = 1;
            girl.propertyLvs = new int[0];
            owns.Add(girl);
        }
        unlock.Now(girlId);
    }

    public void Record(int girlId, int lv, int[] propertyLvs, bool isMax)
    {
        // The girl must already be owned, otherwise girl is null and the assignment throws.
        OwnGirl girl = FindOwn(girlId);
        girl.lv = lv;
        // The array is cloned so later changes by the caller do not alter the saved copy.
        girl.propertyLvs = (int[])propertyLvs.Clone();
        girl.isMax = isMax;
    }
}

public class OwnGirl
{
    public int id;
    public int lv;
    public int[] propertyLvs;
    public bool isMax;
}
