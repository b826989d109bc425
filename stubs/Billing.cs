// Stand-in for the billing and push SDKs (Pay) and the China Mobile billing SDK (CmBillingAndroid).
// There is no store here: every payment is answered unpaid; only a test's own call may make it pay.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

public static class Pay
{
    // 移动基地版本
    public static bool IsYDJD = false;

    private static bool answerPaid;

    public static void TryPay(bool isGamePause, Action<bool, object[]> callback, string code, int[] options)
    {
        Debug.Log("pay " + code + (answerPaid ? " paid" : " unpaid"));
        callback(answerPaid, new object[] { code, options });
    }

    public static void SendPush()
    {
        Debug.Log("push sent");
    }

    public static void CancelPush()
    {
        Debug.Log("push cancelled");
    }

    // only tests may call this
    internal static void AnswerPaidForTest(bool paid)
    {
        answerPaid = paid;
    }
}

public class CmBillingAndroid
{
    private static CmBillingAndroid m_instance = new CmBillingAndroid();
    public static CmBillingAndroid Instance
    {
        get { return m_instance; }
    }

    private bool musicEnabled = true;

    public bool IsMusicEnabled()
    {
        return musicEnabled;
    }

    public void ExitWithUI()
    {
        Application.Quit();
    }
}
