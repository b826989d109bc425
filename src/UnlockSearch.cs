/*
 * When the class is first used, builds a map from each car ID and each girl ID to the Unlock text
 * of its table row. IsNeedUnlock is true only for a non-empty text, so unknown IDs and empty cells
 * both count as not needing an unlock.
 */
using System.Collections.Generic;

/// <summary>
/// 查询车和女孩的解锁条件
/// </summary>
public class UnlockSearch
{
    private static UnlockSearch m_instance = new UnlockSearch();
    public static UnlockSearch instance
    {
        get { return m_instance; }
    }

    public UnlockPart car = new UnlockPart();
    public UnlockPart girl = new UnlockPart();

    private UnlockSearch()
    {
        foreach (Car one in CsvTable<Car>.GetTable().Values)
        {
            car.Add(one.ID, one.Unlock);
        }
        foreach (Girl one in CsvTable<Girl>.GetTable().Values)
        {
            girl.Add(one.ID, one.Unlock);
        }
    }
}

public class UnlockPart
{
    private Dictionary<int, string> infos = new Dictionary<int, string>();

    public void Add(int id, string info)
    {
        // Indexer assignment, so a repeated ID keeps the last text instead of throwing.
        infos[id] = info;
    }

    public string GetInfo(int id)
    {
        string info;
        infos.TryGetValue(id, out info);
        return info;
    }

    public bool IsNeedUnlock(int id)
    {
        return !string.IsNullOrEmpty(GetInfo(id));
    }
}
