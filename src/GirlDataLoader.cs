/*
 * Builds decodeGirls once, on the first access to instance. It makes one GirlDecode per Girl row,
 * appends each girl's GirlLevel rows in ascending Level order, and then has every GirlDecode
 * compute its MaxLevel and skill-point maxima through Count.
 */
using System.Collections.Generic;

/// <summary>
/// 女孩数据：Girl 表加上 GirlLevel 表解出每一级
/// </summary>
public class GirlDataLoader
{
    private static GirlDataLoader m_instance;
    public static GirlDataLoader instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GirlDataLoader();
            }
            return m_instance;
        }
    }

    public Dictionary<int, GirlDecode> decodeGirls = new Dictionary<int, GirlDecode>();

    private GirlDataLoader()
    {
        foreach (Girl one in CsvTable<Girl>.GetTable().Values)
        {
            decodeGirls.Add(one.ID, new GirlDecode(one));
        }
        List<GirlLevel> rows = new List<GirlLevel>(CsvTable<GirlLevel>.GetTable().Values);
        // Sorting all rows by Level before grouping leaves each girl's levels list in level order.
        rows.Sort(delegate(GirlLevel one, GirlLevel other)
        {
            return one.Level.CompareTo(other.Level);
        });
        foreach (GirlLevel row in rows)
        {
            // Every GirlLevel row must name a GirlID that exists in the Girl table, or this
            // indexer throws.
            decodeGirls[row.GirlID].levels.Add(new GirlEnhance(row));
        }
        foreach (GirlDecode one in decodeGirls.Values)
        {
            one.Count();
        }
    }
}

public class GirlDecode
{
    public Girl data;
    public List<GirlEnhance> levels = new List<GirlEnhance>();
    public int MaxLevel;
    // 每个属性可以点亮的技能点数：第一级一个，之后每次变化一个
    public int[] maxes;

    public GirlDecode(Girl data)
    {
        this.data = data;
    }

    public void Count()
    {
        // MaxLevel is the number of level rows, not the largest Level value.
        MaxLevel = levels.Count;
        maxes = new int[GirlEnhance.PropertyCount];
        for (int lv = 0; lv < levels.Count; lv++)
        {
            int i = 0;
            foreach (KeyValuePair<int, EnhanceValue> one in levels[lv].enhances)
            {
                // Each level must use the same property IDs as the one before it. Worked example:
                // if one property's values over three levels are (1,2), (1,2), (3,2), it counts at
                // level one and again at level three, so its max is 2.
                if (lv == 0 || levels[lv - 1].enhances[one.Key].UnEqual(one.Value))
                {
                    maxes[i]++;
                }
                // i counts entries in the order the dictionary yields them.
                i++;
            }
        }
    }
}

public class GirlEnhance
{
    public const int PropertyCount = 3;

    public MoneyType costType;
    public int cost;
    // 属性格式ID -> 两个值
    public Dictionary<int, EnhanceValue> enhances = new Dictionary<int, EnhanceValue>();

    /// <summary>
    /// Each row holds three properties keyed by format ID; a row that repeats a property ID makes
    /// Add throw.
    /// </summary>
    public GirlEnhance(GirlLevel row)
    {
        costType = (MoneyType)row.CostType;
        cost = row.Cost;
        enhances.Add(row.P1, new EnhanceValue(row.P1V1, row.P1V2));
        enhances.Add(row.P2, new EnhanceValue(row.P2V1, row.P2V2));
        enhances.Add(row.P3, new EnhanceValue(row.P3V1, row.P3V2));
    }
}

public class EnhanceValue
{
    public object[] values;

    public EnhanceValue(float first, float second)
    {
        values = new object[] { first, second };
    }

    public bool UnEqual(EnhanceValue other)
    {
        // The values are boxed floats, so Equals compares them exactly, with no tolerance.
        return !values[0].Equals(other.values[0]) || !values[1].Equals(other.values[1]);
    }
}
