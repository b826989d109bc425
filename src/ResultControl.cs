/*
 * Awake sets instance and builds a child UIOpenChest that uses the Resources/Prefabs/Chest prefab.
 * Settle credits coins and reward props and clears firstEnter, then shows the success screen or
 * starts MPControl's failure chain, which ends in ShowFail. Show keeps the chosen screen so that
 * next can reveal its buttons after the chests.
 */
using UnityEngine;

/// <summary>
/// 比赛结算：发奖励，显示成功或者失败的流程
/// </summary>
public class ResultControl : MonoBehaviour
{
    public static ResultControl instance;
    // 是否解锁了下一关
    public static bool isUnlockNext;

    public UIOpenChest openChest;

    private UISettlement settlement;
    private RewardInfo info;

    void Awake()
    {
        instance = this;
        GameObject chests = new GameObject("OpenChest");
        chests.transform.parent = transform;
        openChest = chests.AddComponent<UIOpenChest>();
        openChest.chestPrefab = Resources.Load("Prefabs/Chest") as GameObject;
        openChest.Init();
    }

    // 比赛结束时调用
    public void Settle(bool win, RewardInfo info)
    {
        this.info = info;
        PackData pack = Save.GetPackData();
        // Gathered and base coins are credited together as one sum.
        pack.Earn(MoneyType.Coin, info.CoinGather + info.CoinBase);
        for (int i = 0; i < info.PropList.Count; i++)
        {
            // Only the first PropInfo in each reward entry's list is credited.
            PropInfo one = info.PropList[i].PropList[0];
            PropType type = (PropType)CsvTable<Prop>.GetRow(one.PropId).Type;
            if (type == PropType.Coin)
            {
                pack.Earn(MoneyType.Coin, one.PropCount);
            }
            else if (type == PropType.Diamond)
            {
                pack.Earn(MoneyType.Diamond, one.PropCount);
            }
            else
            {
                pack.PickProp(one.PropId, one.PropCount);
            }
        }
        Save.GetGKData().firstEnter = false;
        if (win)
        {
            Show(UIManager.GetUI<UISettleSuccess>());
        }
        else
        {
            MPControl.instance.Fail();
        }
    }

    // 失败流程走完，显示失败结算
    public void ShowFail()
    {
        Show(UIManager.GetUI<UISettleFail>());
    }

    private void Show(UISettlement ui)
    {
        settlement = ui;
        ui.Own(ref info);
        ui.Show();
    }

    // 宝箱都打开了（或者没有宝箱），显示按钮
    public static void next()
    {
        // Needs Show to have run first, or settlement is null.
        instance.settlement.SetBtnsVisible(true);
    }

    // 回到界面，试驾之后弹出售卖
    public void Finish()
    {
        // Both settlement screens are hidden before CarSaleControl.Check runs.
        SettleFinished();
        CarSaleControl.Check();
    }

    public void ToReady(UISettlement ui)
    {
        ui.Hide();
        UIChange.instance.ChangeTo("Ready");
    }

    public void SettleFinished()
    {
        UIManager.GetUI<UISettleSuccess>().Hide();
        UIManager.GetUI<UISettleFail>().Hide();
    }

    public void ShowSalePopup(SalePopupData data)
    {
        UISalePopup popup = UIManager.GetUI<UISalePopup>();
        int carID;
        popup.CheckCarPack(data, out carID);
        popup.SetContent();
        WindowPop.instance.PopIn(popup.gameObject);
    }
}
