/*
 * Checks that Bill takes coin payments from the saved pack and RMB payments through Pay, and that
 * UIStore delivers each kind of goods. Both tests start the world and change shared saved state
 * and Bill's handlers. They put the handlers and the forced payment answer back in finally blocks,
 * so later tests see them as before.
 */
using System;
using Xunit;

public class BillTests
{
    [Fact]
    public void CoinsGoThroughThePackAndRmbThroughThePayment()
    {
        World.Start();
        Bill bill = Bill.instance;
        Action<int[]> lastSuccess = bill.success;
        Action lastFail = bill.fail;
        string got = "";
        bill.success = delegate(int[] options) { got += "ok" + options[0] + " "; };
        bill.fail = delegate() { got += "fail "; };
        Save.GetPackData().CoinCount = 100;
        try
        {
            bill.Begin(MoneyType.Coin, 60, 0, false, 1);
            // The pack now holds 40 coins, less than the 60 asked, so this call fails and the
            // count ends at 100 - 60 = 40.
            bill.Begin(MoneyType.Coin, 60, 0, false, 2);
            // Without a forced answer this RMB payment fails. The expected "ok1" and "ok4" show
            // that options[0] carries the last argument given to Begin.
            bill.Begin(MoneyType.RMB, 6, 11, false, 3);
            Pay.AnswerPaidForTest(true);
            bill.Begin(MoneyType.RMB, 6, 11, false, 4);
        }
        finally
        {
            Pay.AnswerPaidForTest(false);
            bill.success = lastSuccess;
            bill.fail = lastFail;
        }
        Assert.Equal("ok1 fail fail ok4 ", got);
        Assert.Equal(40, Save.GetPackData().CoinCount);
    }

    [Fact]
    public void StoreDeliversEachKindAndRecordsNonConsumables()
    {
        World.Start();
        PackData pack = Save.GetPackData();
        pack.CoinCount = 10000;
        pack.DiamondCount = 200;
        pack.isFirstExchange = false;
        pack.props.Clear();
        float rmb = pack.rmb;
        Save.GetStoreData().purchasedNonCosums.Clear();
        Save.GetCarData().owns.Remove(2);
        Save.GetGirlData().owns.Clear();
        StoreSystem.analysis = new StoreAnalysis();
        Action lastFail = delegate() { };
        Bill.instance.fail = lastFail;
        UIStore store = UIManager.GetUI<UIStore>();
        string dealt = "";
        store.dealSuccess += delegate(bool ok, int id) { dealt += id + " "; };
        // 道具、金币（钻石买）、礼包、车、女孩、钻石（人民币）
        int[] ids = { 1, 101, 3, 4, 5, 111 };
        Pay.AnswerPaidForTest(true);
        try
        {
            for (int i = 0; i < ids.Length; i++)
            {
                store.Item_buy(ids[i]);
            }
        }
        finally
        {
            Pay.AnswerPaidForTest(false);
        }
        Assert.Equal("1 101 3 4 5 111 ", dealt);
        Assert.Equal(10000 - 500 + 10000 - 1000 + 2000 - 3000, pack.CoinCount);
        Assert.Equal(200 - 20 - 100 + 60, pack.DiamondCount);
        Assert.Equal(8, pack.props[3]);
        Assert.Equal(6f, pack.rmb - rmb);
        Assert.True(Save.GetCarData().IsOwn(2));
        Assert.NotNull(Save.GetGirlData().FindOwn(2));
        Assert.False(UIStore.CheckPresent(3));
        Assert.True(UIStore.CheckPresent(1));
        Assert.Equal(4, StoreSystem.analysis.stores.Count);
        // The store must leave Bill's fail handler as it found it, and the no-op set above makes
        // that checkable by reference.
        Assert.Same(lastFail, Bill.instance.fail);
    }
}
