/*
 * Builds one ExchangeItem row per store entry and runs every purchase through Bill. Buy swaps
 * Bill's success and fail callbacks for its own and puts the previous ones back when either result
 * arrives. On success it delivers the goods by consumption type, records and removes once-only
 * items, reports RMB spending to VipSystem, then calls the per-purchase callback and dealSuccess.
 * On failure it notifies listeners, and for a coin or diamond shortfall it offers a quick exchange
 * that covers the gap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商店：列出商品，统一处理购买（金币、钻石、人民币）和发货
/// </summary>
public class UIStore : UIBase
{
    private const string PurchaseFailTitle = "购买失败";
    private const string PurchaseFailContent = "支付没有完成，请稍后再试。";

    // 商品行模板（ExchangeItem）
    public GameObject itemPrefab;
    public UIGrid grid;
    public StoreFlip flip;

    // 交易结果：是否成功，商品ID
    public event Action<bool, int> dealSuccess;

    private List<ExchangeItem> rows = new List<ExchangeItem>();
    /// <summary>
    /// The item in progress, set by Buy and cleared by both result handlers; a second Buy made
    /// before the result arrives overwrites it.
    /// </summary>
    private StoreItem buying;
    private Action onSuccess;
    /// <summary>
    /// Bill's callbacks from before Buy replaced them; Restore puts them back before delivery or
    /// any notification runs.
    /// </summary>
    private Action<int[]> lastSuccess;
    private Action lastFail;

    public override void OnLoad()
    {
        base.OnLoad();
        List<StoreItem> stores = StoreSystem.analysis.stores;
        for (int i = 0; i < stores.Count; i++)
        {
            GameObject obj = NGUITools.AddChild(grid.gameObject, itemPrefab);
            obj.name = "Item" + stores[i].ID;
            ExchangeItem item = obj.GetComponent<ExchangeItem>();
            item.Load(CsvTable<Img>.GetRow(stores[i].ImgID).Name, stores[i]);
            item.buy += Item_buy;
            rows.Add(item);
        }
        grid.Reposition();
        // The store arrows use the row count, which RemoveRow updates later.
        ArrowManager.StoreItemNum = stores.Count;
        flip.OnLoad();
    }

    public void Item_buy(int id)
    {
        Buy(id, true, null);
    }

    public void Item_buy(int id, bool isGamePause)
    {
        Buy(id, isGamePause, null);
    }

    public void Item_buy(int id, Action onSuccess)
    {
        Buy(id, true, onSuccess);
    }

    private void Buy(int id, bool isGamePause, Action onSuccess)
    {
        StoreItem item = CsvTable<StoreItem>.GetRow(id);
        buying = item;
        this.onSuccess = onSuccess;
        Bill bill = Bill.instance;
        lastSuccess = bill.success;
        lastFail = bill.fail;
        bill.success = BuySuccess;
        bill.fail = BuyFail;
        bill.Begin((MoneyType)item.CostType, item.Cost, item.BillID, isGamePause);
    }

    // 购买是否还可以出现（买过的非消耗品不再出现）
    public static bool CheckPresent(int storeID)
    {
        StoreItem item = CsvTable<StoreItem>.GetRow(storeID);
        // A consumable item is always present; a once-only item is present until its ID, stored as
        // a string key, appears in purchasedNonCosums.
        return !item.IsNonCosum || !Save.GetStoreData().purchasedNonCosums.ContainsKey(storeID.ToString());
    }

    private void Restore()
    {
        Bill.instance.success = lastSuccess;
        Bill.instance.fail = lastFail;
    }

    private void BuySuccess(int[] options)
    {
        // State is copied and cleared, and Bill restored, before delivery, so a purchase started
        // from the code below begins from clean state.
        StoreItem item = buying;
        buying = null;
        Restore();
        Deliver(item);
        if (item.IsNonCosum)
        {
            Save.GetStoreData().Save(item.ID);
            RemoveRow(item);
        }
        if ((MoneyType)item.CostType == MoneyType.RMB)
        {
            VipSystem.instance.Cost(item.Cost);
        }
        // Taken and cleared before the call, so a Buy made inside the callback keeps its own
        // onSuccess.
        Action success = onSuccess;
        onSuccess = null;
        if (success != null)
        {
            success();
        }
        if (dealSuccess != null)
        {
            dealSuccess(true, item.ID);
        }
    }

    // 按消费类型发货
    private void Deliver(StoreItem item)
    {
        PropType type = (PropType)item.CosumType;
        switch (type)
        {
            case PropType.Coin:
            case PropType.Diamond:
                // Coin and diamond amounts go through the exchange UI's Refresh with the item's
                // Count.
                UIManager.GetUI<UIExchange>().Refresh(type, item.Count);
                break;
            case PropType.Pack:
                UIBagPopup bag = UIManager.GetUI<UIBagPopup>();
                bag.packID = item.ContentID;
                WindowPop.instance.PopIn(bag.gameObject);
                break;
            case PropType.Car:
                // The Prop row's Value must parse as an integer car ID, or int.Parse throws.
                Save.GetCarData().Own(int.Parse(CsvTable<Prop>.GetRow(item.ContentID).Value));
                break;
            case PropType.Girl:
                Save.GetGirlData().Own(int.Parse(CsvTable<Prop>.GetRow(item.ContentID).Value));
                break;
            default:
                // Any other type is given as the prop ContentID, Count times.
                Save.GetPackData().PickProp(item.ContentID, item.Count);
                break;
        }
    }

    private void RemoveRow(StoreItem item)
    {
        // Removed from the shared list too, so a later OnLoad would not list the item again.
        StoreSystem.analysis.stores.Remove(item);
        ExchangeItem row = rows.Find(one => one.id == item.ID);
        if (row != null)
        {
            rows.Remove(row);
            Destroy(row.gameObject);
            grid.Reposition();
        }
        ArrowManager.StoreItemNum = rows.Count;
        // 行数变了，列表拉回范围内，箭头跟着更新
        flip.panel.GetComponent<UIScrollView>().RestrictWithinBounds(true);
        flip.GetComponent<StoreArrowCtrl>().DragOnFinished();
    }

    private void BuyFail()
    {
        StoreItem item = buying;
        buying = null;
        onSuccess = null;
        Restore();
        MoneyType type = (MoneyType)item.CostType;
        // 人民币支付失败：先显示消息，再通知
        if (type == MoneyType.RMB)
        {
            InfoPopControl.instance.Pop(PurchaseFailTitle, PurchaseFailContent);
        }
        if (dealSuccess != null)
        {
            dealSuccess(false, item.ID);
        }
        if (type == MoneyType.RMB)
        {
            return;
        }
        // 钱不够，弹出快捷兑换
        PackData pack = Save.GetPackData();
        int have = type == MoneyType.Coin ? pack.CoinCount : pack.DiamondCount;
        ExchangeItem pay = UIManager.GetUI<UIExchange>().FindRightPay(type, item.Cost - have);
        StoreItem payItem = CsvTable<StoreItem>.GetRow(pay.id);
        UIQuickPayment quick = UIManager.GetUI<UIQuickPayment>();
        // The quick payment popup gets the game's Pause handler.
        quick.pause = UIManager.GetUI<UIGame>().Pause;
        quick.Set(type, CsvTable<Img>.GetRow(payItem.ImgID).Name, ExchangeItem.ToWan(payItem.Count), pay.id);
        WindowPop.instance.PopIn(quick.gameObject);
    }
}
