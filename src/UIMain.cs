/*
 * Main hall screen. It drives the car switcher, shows each car's locked, owned or purchasable
 * status, shows counts of finished achievements and missions, holds the activity banner list and
 * navigates to other screens. OnLoad caches references once. OnEnable subscribes to car changes,
 * refreshes the counts, may add banners and may pop the login reward unless the tutorial takes
 * over. OnHide stores the chosen car and unsubscribes, and the status hint click uses the lock and
 * ownership fields that switcher_to sets.
 */
using Sunny;
using UnityEngine;

/// <summary>
/// 主界面的逻辑
/// </summary>
class UIMain : UIBase
{
    private const string CarPurchasedLocked = "未解锁买车功能!";

    public SwitcherLayout layout;
    private CarSwitch switcher;
    private UITop top;

    private UILogin loginUI;
    private GameObject login;

    private GameObject achieve;
    public UILabel achFValue;
    public UILabel missFValue;

    private GameObject achFObj;
    private GameObject missionObj;
    private bool isCached = false;

    //活动
    public UIActivityContainer activities;

    public override void OnLoad()
    {
        base.OnLoad();
        //由入UI，切换成Main

        achieve = UIManager.GetUI<AchUIMgr>().gameObject;
        achFObj = achFValue.gameObject;
        missionObj = missFValue.gameObject;

        Camera3DSwitch.instance.ForUI();
        switcher = CarSwitch.instance;
        // Fills the switcher's two side objects from UI3D.
        UI3D.instance.GetOutsides(out switcher.sideL, out switcher.SideR);
        top = UIManager.GetUI<UITop>();
        //为了更新显示数据
        this.SetFinishAchCount(AchDispose.GetFinishAchCount());

        //预加载特效
        UI3D.instance.Preload(HallType.Warehouse);

        //预加载settings
        UIManager.GetUI<UISettings>();
    }

    private CarSave carSave;

    /// <summary>
    /// Runs whenever the switcher shows a car: a car not yet unlocked in the save is unlocked on
    /// the spot if the unlock table says it needs no condition, and ownership then picks the hint
    /// sprite.
    /// </summary>
    private void switcher_to(int id)
    {
        //首次查看是否解锁
        car = id;
        isCarLocked = !carSave.unlock.Check(car);
        //如果没有就用表检测
        if (isCarLocked)
        {
            bool isNeedUnlock = UnlockSearch.instance.car.IsNeedUnlock(car);
            if (!isNeedUnlock)
            {
                carSave.unlock.Now(car);
                this.isCarLocked = false;
            }
        }
        //获取到id对应的carSave信息
        
        isOwned = carSave.IsOwn(car);
        // A locked car shows the locked sprite; otherwise one of two sprites is chosen by
        // ownership.
        if (isCarLocked) statusHint.spriteName = "IconWeiJieSuo";
        else
        {
            statusHint.spriteName = isOwned ? "IconYongYou" : "IconKeGou";
        }
    }

    void OnEnable()
    {
        // Car data is fetched again on each enable, so switcher_to reads the current save.
        carSave = Save.GetCarData();
        //首次更新汽车信息
        switcher.SetCars(UICarPurchase.cars);
        // Removed again in OnHide; without that, each enable would add one more handler.
        switcher.to += switcher_to;
        switcher.Show(UICarPurchase.lastChoice);
		RobotZoom.instance.InMain ();
        // Uses the reward count here, while OnLoad uses the finish count.
        SetFinishAchCount(AchDispose.GetRewardAchCount());

        MissionDispose.RefreshAllMission();
        SetFinishMissionCount(MissionDispose.GetFinishMissionCount());
        // Adds the double-exchange banner while isFirstExchange is set; IsExists stops repeated
        // enables from adding it twice.
        if (Save.GetPackData().isFirstExchange)
        {
            //奖励活动添加，双倍兑换，去除操作
            this.activities.AddDoubleReward();
        }
        if (ChannelMgr.GetChannelType() == ChannelType.AiPai)
        {
            activities.AddAiPai();
        }
        VipSystem.instance.OnLoad();

        // When the tutorial takes over, the login reward popup is not opened.
        bool isTutorialOn= Tutorial.instance.Enter(this);

        if(!isTutorialOn)
        {
            if (login == null)
            {
                loginUI = UIManager.GetUI<UILogin>();
                login = loginUI.gameObject;
            }
            // The login popup opens only while its reward has not been claimed.
            if (!loginUI.isRewarded)
            {
                WindowPop.instance.PopIn(login);
            }
        }        
    }

    private void OnClickCarStatus(GameObject status)
    {
        // A locked car shows its unlock condition; an unowned car goes to the purchase screen if
        // that feature is unlocked, or else shows the CarPurchasedLocked text; an owned car does
        // nothing.
        if (isCarLocked)
        {
            string value = UnlockSearch.instance.car.GetInfo(this.car);
            UINotify.Show(value);
            return;
        }

        //=>转化成查看信息
        if (!isOwned)
        {
            if(FuncLockControl.instance.IsUnlocked(FuncLockType.CarPurchase))
                NaviToBuyCar();

            else UINotify.Show(CarPurchasedLocked);
        }
    }

    public override void OnShow()
    {
        base.OnShow();

        // The activities and the status click handler are set up on the first show only, so the
        // handler is not added twice.
        if (!isCached)
        {
            isCached = true;

            //添加商店
            this.activities.OnLoad();

            UIEventListener.Get(this.statusHint.gameObject).onClick += OnClickCarStatus;
        }
        layout.Set(switcher);

        UI3D.instance.Change(HallType.Warehouse);

        top.EnterMain(true);
    }

    public override void OnHide()
    {
        base.OnHide();
        //正在应用
        if (Save.GetCarData().IsOwn(car))
        {
            UIManager.GetUI<UICarUpgrade>().SaveSelectCar(car);
        }

        //现在应用该车
        UICarPurchase.lastChoice = this.switcher.curCarIndex;
        switcher.to -= switcher_to;
        switcher.Stop();
        top.EnterMain(false);
    }

    public void ShowLoginBonus()
    {
        WindowPop.instance.PopIn(login);
    }



    /// <summary>
    /// 进入成就界面
    /// </summary>
    public void ShowAchieve()
    {
        UIManager.GetUI<AchUIMgr>().Show();
    }

      /// <summary>
    /// 进入任务界面
    /// </summary>
    public void ShowMissionUI()
    {
        UIManager.GetUI<MissionUIMgr>().Show();
    }

    public void NaviToBuyCar()
    {
        UIChange.instance.ChangeTo("CarPurchase");
    }

    public void NaviToUpgrade()
    {
        UIChange.instance.ChangeTo("CarUpgrade");
    }

    public void NaviToGirlUI()
    {
        UIChange.instance.ChangeTo("Girl");
    }

    /// <summary>
    /// 急速导航到商店
    /// </summary>
    public void NaviToStore()
    {
        UIChange.instance.ChangeTo("Store");
    }

    /// <summary>
    /// 引导章节
    /// </summary>
    public void NaviToChapters()
    {
        UIChange.instance.ChangeTo("Chapters");
    }

    public void SetFinishAchCount(int value)
    {
        achFValue.text = value.ToString();
        // The count badge's parent is hidden when the count is zero.
        achFObj.transform.parent.gameObject.SetActive(value!=0);
    }

    public void SetFinishMissionCount(int value)
    {
        missFValue.text = value.ToString();
        missionObj.transform.parent.gameObject.SetActive(value != 0);
    }

    /// <summary>
    /// Set by switcher_to; read by OnClickCarStatus and, together with car, by OnHide.
    /// </summary>
    private bool isCarLocked;
    //临时变量，达到动态调试
    private int car;
    private bool isOwned;

    /// <summary>
    /// 切换状态方式
    /// </summary>
    public UISprite statusHint;
}
