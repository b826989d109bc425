/*
 * Settings screen that binds three UISwitch toggles to the saved Settings. The sound switch sets
 * the AudioListener volume, the hand switch sets the operate mode in the save and in HandChange,
 * and the notify switch sets the push flag. Each handler is attached before its LoadStart, because
 * LoadStart raises switched and that first call applies the saved value at load. Push registration
 * is changed only in OnDisable, and only when the flag differs from the value recorded last time.
 */
using UnityEngine;

public class UISettings : UIBase
{
    public UISwitch voice;
    public UISwitch hand;
    //通知开关
    public UISwitch notify;

    private Settings settings;

    /// <summary>
    /// 记录开始状态
    /// </summary>
    private bool notifyState = false;
    
    public override void OnLoad()
    {
        base.OnLoad();
        settings = Save.GetSettingsData();

        if (Pay.IsYDJD)
        {
            // With Pay.IsYDJD set, the sound setting is taken from the billing SDK before the
            // switch loads.
            settings.isVoiceOn = CmBillingAndroid.Instance.IsMusicEnabled();
        }

        //默认音效开启
        voice.switched += delegate(bool state)
        {
            // Sound is either at full volume or muted.
            AudioListener.volume = state ? 1 : 0;
            settings.isVoiceOn = state;
        };

        hand.switched += Hand_Switched;
        
        //默认通知开启
        notify.switched += delegate(bool state)
        {
            settings.isNotifyOn = state;
        };
        
        voice.LoadStart(settings.isVoiceOn);

        // The switch is on for RightHand.
        hand.LoadStart(settings.operateMode == (int)OperateMode.RightHand);
        notifyState = settings.isNotifyOn;
        notify.LoadStart(notifyState);
    }

    private void Hand_Switched(bool isRightHand)
    {
        OperateMode mode = isRightHand ? OperateMode.RightHand : OperateMode.LeftHand;
        
        settings.operateMode = (int)mode;
        HandChange.mode = mode;
    }

    public void Close()
    {
        WindowPop.instance.PopOut();
    }

    public void OnHelp()
    {
        InfoPopControl.instance.Pop(InfoPopType.Help);
    }

    public void OnAbout()
    {
        InfoPopControl.instance.Pop(InfoPopType.About);
    }

    #region 通知系统
    /// <summary>
    /// 在该节点进行处理
    /// </summary>
    void OnDisable()
    {
        // Because the comparison is against the recorded state, toggling on and back off before
        // closing makes no push call.
        if (this.notifyState != this.settings.isNotifyOn)
        {
            this.notifyState = settings.isNotifyOn;
            if (notifyState)
            {
                Pay.SendPush();
            }
            else
            {
                Pay.CancelPush();
            }
        }
    }
    #endregion

}
