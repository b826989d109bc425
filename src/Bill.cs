/*
 * Runs a purchase through one shared Bill instance. Coin and diamond costs are taken from the
 * saved pack data at once, while RMB purchases look up a billing code by id and go through
 * Pay.TryPay. Either way the outcome reaches the single success and fail delegates, which the
 * caller sets before Begin; success receives an int array.
 */
using System;

public class Bill
{
    public Action<int[]> success;

    public Action fail;

    private bool isRmbP;

    private PackData pack;

    private Bill()
    {
        pack = Save.GetPackData();
    }

    private static Bill m_instance = new Bill();
    public static Bill instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// billID and isGamePause are used only on the RMB path. If no billing row exists for billID,
    /// neither callback runs.
    /// </summary>
    public void Begin(MoneyType type, int cost, int billID, bool isGamePause, params int[] options)
    {

        switch (type)
        {
            case MoneyType.Coin:
            case MoneyType.Diamond:
                // 是否成功
                bool cosumSucceed = false;
                pack.Cost(type, cost, out cosumSucceed);
                if (cosumSucceed)
                {
                    // 回调成功消费
                    if (success != null)
                    {
                        success(options);
                    }
                }
                else
                {
                    if (fail != null)
                    {
                        // 否则失败
                        fail();
                    }
                }
                break;

            case MoneyType.RMB:
                BillingCode billingCode = CsvTable<BillingCode>.GetRow(billID);

                if(null != billingCode)
                {
                    string code = billingCode.CODE;
                    Pay.TryPay(isGamePause, PurchasedCallback, code, options);
                }
                break;
        }
    }

    // 假设付款成功则成功否则失败回调
    private void PurchasedCallback(bool pSucceed, object[] pArgs)
    {
        if (pSucceed)
        {
            // The second callback argument must be an int array; it is what success receives.
            int[] props = (int[])pArgs[1];


            if (success != null)
            {
                success(props);
            }
            
        }
        else
        {
            if (fail != null)
            {
                fail();
            }
        }
    }
}
