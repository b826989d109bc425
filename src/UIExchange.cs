/*
 * Runs the currency exchange panel. On load it binds the first entries of the sorted exchange list
 * to the item widgets and forwards their buy clicks to UIStore.Item_buy. Refresh credits a
 * finished purchase and doubles it on the player's first exchange. FindRightPay picks the widget
 * whose offer covers a needed amount, and the labels show counts copied from the pack.
 */
using System.Collections.Generic;

public class UIExchange : UIBase
{
    //金币数
    public ExchangeItem[] items;

    public UILabel coinLabel;

    public UILabel diamondLabel;

    public UILabel hintLabel;

    private int tempCoin;

    private int tempDiamond;

    //个人privilege
    private PackData pack;

    //2Time
    public const int TimesRewardFirstTime = 2;
    //顶部的金币数
    private static int topCoin;

    private static int topDiamond = 0;

    public override void OnLoad()
    {
        base.OnLoad();
        //exchange
        List<StoreItem> exchange = StoreSystem.analysis.exchanges;
        int count = System.Math.Min(exchange.Count, items.Length);
        // Because exchanges are sorted by ascending Count, topCoin and topDiamond end as the index
        // of the largest coin and diamond offer among the bound widgets.
        for (int i = 0; i < count; i++)
        {
            if (exchange[i].CosumType == (int)PropType.Coin)
            {
                topCoin = i;
            }
            else if (exchange[i].CosumType == (int)PropType.Diamond)
            {
                topDiamond = i;
            }
            string imgName = CsvTable<Img>.GetRow(exchange[i].ImgID).Name;
            items[i].Load(imgName, exchange[i]);
            // 注册购买事件
            items[i].buy += UIExchange_buy;
        }

        pack = Save.GetPackData();

        //假设不是第一次交易
        if (!pack.isFirstExchange)
        {
            hintLabel.text = Config.AfterFirstExchange;
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        tempCoin = pack.CoinCount;
        tempDiamond = pack.DiamondCount;
    }
    private void OnEnable()
    {
        UpdateCoin();
        UpdateDiamond();
    }

    //update钻石
    private void UpdateDiamond()
    {
        diamondLabel.text = tempDiamond.ToString();
    }

    //update金币
    private void UpdateCoin()
    {
        coinLabel.text = tempCoin.ToString();
    }

    //购买
    private void UIExchange_buy(int id)
    {
        UIManager.GetUI<UIStore>().Item_buy(id);
    }

    // 当购买完成后币会增加，此时刷新
    public void Refresh(PropType type, int buyCount)
    {
        MoneyType moneyType = (type == PropType.Coin) ? MoneyType.Coin : MoneyType.Diamond;

        //活动状态
        if (pack.isFirstExchange)
        {
            pack.isFirstExchange = false;
            hintLabel.text = Config.AfterFirstExchange;
            UIManager.GetUI<UIMain>().activities.RemoveDoubleReward();
            buyCount *= TimesRewardFirstTime;
        }

        //增加金钱
        pack.Earn(moneyType, buyCount);

        // The currency is credited before this check; only the labels wait for the panel to be
        // showing.
        if (!InShowing())
        {
            return;
        }
        tempCoin = pack.CoinCount;
        UpdateCoin();
        tempDiamond = pack.DiamondCount;
        UpdateDiamond();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    public void Close()
    {
        WindowPop.instance.PopOut();
    }

    //寻找金钱类型 和需要金钱数
    public ExchangeItem FindRightPay(MoneyType type, int needed)
    {
        int cusum = (type == MoneyType.Coin) ? (int)PropType.Coin : (int)PropType.Diamond;
        List<StoreItem> exchange = StoreSystem.analysis.exchanges;
        int find = -1;

        // With ascending order this finds the smallest offer of that currency that covers needed;
        // for 1500 with coin offers 1000, 2000 and 5000 it picks 2000. If none fits or the index
        // has no widget, the largest offer is used.
        find = exchange.FindIndex(one => one.CosumType == cusum && one.Count >= needed);

        if (find < 0 || find >= items.Length)
        {
            if (type == MoneyType.Coin)
            {
                find = topCoin;
            }
            else
            {
                find = topDiamond;
            }
        }
        return items[find];
    }
}
