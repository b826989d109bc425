/*
 * Binds one store exchange entry to its widgets and remembers its id. When the child "Btn_buy"
 * button is clicked, it raises buy with that id.
 */
using System;
using UnityEngine;

public class ExchangeItem : MonoBehaviour
{
    // 控件赋值
    public UISprite img;
    public UILabel count;
    public UISprite currency;
    public UILabel price;
    public UILabel title;
    // 购买方法
    public event Action<int> buy;

    //标记Item
    public int id
    {
        get;
        private set;
    }


    /// <summary>
    /// item.Count is shown through ToWan while Cost is shown in plain digits, and the price icon
    /// comes from the item's CostType.
    /// </summary>
    public void Load(string imgName, StoreItem item)
    {
        img.spriteName = imgName;
        img.MakePixelPerfect();
        // 设置金币quantity
        count.text = ToWan(item.Count);
        currency.spriteName = UIGlobal.GetCurrencySpriteName(item.CostType);
        // 设置价格
        price.text = item.Cost.ToString();
        title.text = item.Name;
        id = item.ID;

        // 注册点击事件
        UIButton btn = transform.FindChild("Btn_buy").GetComponent<UIButton>();
        EventDelegate.Add(btn.onClick, OnClick);
    }

    //响应购买事件
    private void OnClick()
    {
        if (buy != null)
        {
            buy(id);
        }
    }

    //（转换金币）转化为万
    public static string ToWan(int cost)
    {
        int wan1 = cost / 10000;
        if (wan1 > 0)
        {
            int wan2 = cost % 10000;
            if (wan2 == 0)
            {
                return string.Format("{0}万", wan1);
            }
            return string.Format("{0}万{1}", wan1, wan2);
        }
        return cost.ToString();
    }
}
