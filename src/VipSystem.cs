/*
 * Singleton that tracks VIP tiers, built and loaded when the class is first used. Tiers are sorted
 * by cost, and index points at the next tier to reach. Cost adds spending to the pack data, moves
 * up one tier when the threshold is met and updates the login window. nextVip and GetCupVip give
 * the login window the tiers it describes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VipSystem
{
    #region 单例
    static VipSystem m_instance = new VipSystem();
    public static VipSystem instance
    {
        get
        {
            return m_instance;
        }
    }
    VipSystem()
    {
        OnLoad();
    }
    #endregion
    bool isTopVip;

    public static bool isVipNow { get { return Save.GetPackData().isVip; } }

    List<Vip> vips;

    int index = -1;

    float m_bonusTimes;
    public float bonusTimes { get { return m_bonusTimes; } }

    public void OnLoad()
    {
        if (vips == null)
        {
            var read = CsvTable<Vip>.GetTable();
            vips = new List<Vip>();
            foreach (var one in read)
            {
                vips.Add(one.Value);
            }
            vips.Sort(delegate(Vip one, Vip other)
            {
                return one.VipCost < other.VipCost ? -1 : 1;
            });
            int vipLevel = Save.GetPackData().vipLevel;
            // The saved level's position plus one is the next tier; with no match, index goes from
            // -1 to 0 and the bonus stays 1.
            index = vips.FindIndex(one => one.VipLevel == vipLevel);
            m_bonusTimes = 1;
            if (index >= 0)
            {
                m_bonusTimes = vips[index].VipBonusTimes;
            }
            index++;
            CheckTopVip();
        }
    }

    public void Cost(float rmbValue)
    {
        if (!isTopVip)
        {
            PackData data = Save.GetPackData();
            data.rmb += rmbValue;

            // One tier per call: with costs 30 and 100, a jump from 0 to 150 moves index only to
            // 1.
            bool isup = data.rmb >= vips[index].VipCost;
            if (isup)
            {
                // Level and bonus are written only while the pack data is not yet flagged as VIP.
                if (!data.isVip)
                {//第一次打开vip提示界面
                    Save.GetPackData().vipLevel = vips[index].VipLevel;
                    m_bonusTimes = vips[index].VipBonusTimes;
                    UIManager.GetUI<UILogin>().OpenVip(true);
                    InfoPopControl.instance.Pop(InfoPopType.VIPPopupContent);
                }
                if (index < vips.Count)
                {
                    index++;
                    CheckTopVip();
                }
            }
            else
            {
                UILogin go = UIManager.GetUI<UILogin>();
                if (go.InShowing())
                {
                    go.RefleshVipGap();
                }
            }
        }
    }

    void CheckTopVip()
    {
        isTopVip = index >= vips.Count;
    }

    public Vip GetCupVip()
    {
        int vipLevel = Save.GetPackData().vipLevel;
        return vips.Find(one => one.VipLevel == vipLevel);
    }

    public Vip nextVip
    {
        get
        {
            // Past the top tier this returns the last one.
            int next = Mathf.Clamp(index, 0, vips.Count - 1);
            return vips[next];
        }
    }
}
