/*
 * Builds the post-race result screens. A UISettlement panel, either the success or the fail
 * variant, hands its reward props to a shared UIOpenChest, which places pooled UIChest sprites in
 * a row. Each chest shakes until it is clicked, then shows its reward through UIChestBonus. Coins
 * from opened chests reach the panel's UICoinSettlement through the gainCoins event, and once
 * every chest in the round is open, allOpened calls ResultControl.next. CarTrialControl counts
 * race failures on distinct levels to decide when to offer a trial car. Once that offer has been
 * shown, CarSaleControl offers the car for sale if the player does not own it; UIRevive runs a
 * paid-revive countdown that reports its outcome to GKManager.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// A chest that shakes at intervals until opened. Opening swaps to the open frame, stops the
/// shaking and reports the chest's seq through the opening event.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class UIChest : MonoBehaviour
{
    private const float shakeTime = 2f;
    private const float delay = 2f;
    private const float shakePx = 3f;
    /// <summary>
    /// Appended to the closed frame name, so "abc" opens as "abc_open".
    /// </summary>
    private static string openSuffix = "_open";

    public UISprite sprite;
    public UIChestBonus bonus;

    private string openFrame;
    /// <summary>
    /// Created only once, on the first SetFace call. Update dereferences it every frame, so SetFace
    /// must run before the chest is activated; UIOpenChest spawns chests inactive for this reason.
    /// </summary>
    private ChestShake shake;
    /// <summary>
    /// Time.time at which the next shake may start. It is never reset, so a reused chest shakes on
    /// its first frame once Time.time has passed it.
    /// </summary>
    private float next;
    private bool isOpened;

    public event Action<int> opening;

    public int seq { get; private set; }

    public Vector3 pos
    {
        get { return transform.position; }
    }

    /// <summary>
    /// Readies a pooled chest for a new round. It sets the seq that UIOpenChest uses to index its
    /// reward array, sets the closed frame, reparents the chest and clears isOpened so Update
    /// starts shaking it again.
    /// </summary>
    public void SetFace(int seq, string closeFrame, Vector3 localPos, Transform parent)
    {
        this.seq = seq;
        sprite.spriteName = closeFrame;
        sprite.MakePixelPerfect();
        openFrame = closeFrame + openSuffix;
        if (shake == null)
        {
            shake = new ChestShake(sprite.transform, shakeTime, shakePx);
        }
        UIGlobal.AddChild(transform, parent);
        transform.localPosition = localPos;
        isOpened = false;
    }

    /// <summary>
    /// Setting isOpened keeps Update from re-enabling the shake that was just stopped.
    /// </summary>
    public void Opened()
    {
        sprite.spriteName = openFrame;
        sprite.MakePixelPerfect();
        shake.Stop();
        isOpened = true;
        AudioManager.Instance.PlayAudio(221);
    }

    /// <summary>
    /// Comparing the sprite name makes any click after the first a no-op, so opening fires at most
    /// once per SetFace. The frame swap happens before the event is raised.
    /// </summary>
    public void OnClick()
    {
        if (sprite.spriteName != openFrame)
        {
            Opened();
            if (opening != null)
            {
                opening(seq);
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        // The bonus is a separate object, so it must be hidden explicitly or it would stay visible
        // after the chest disappears.
        bonus.SetVisible(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    private void Update()
    {
        shake.Update();
        if (!isOpened && Time.time > next)
        {
            // Schedules the next start shakeTime + delay seconds ahead, so the chest shakes for 2
            // s and then rests for 2 s. Example: a shake starting at t=10 sets next to 14.
            next = Time.time + shakeTime + delay;
            shake.enabled = true;
        }
    }
}

/// <summary>
/// Shows a reward icon and count. The child widgets are looked up by name only on the first Set and
/// reused afterwards.
/// </summary>
public class UIChestBonus : MonoBehaviour
{
    private UISprite icon;
    private UILabel countLabel;
    private bool isCached;

    public void Set(string propImg, int count)
    {
        if (!isCached)
        {
            isCached = true;
            icon = UIGlobal.GetChildWidget<UISprite>(transform, "Icon");
            countLabel = UIGlobal.GetChildWidget<UILabel>(transform, "Count");
        }
        // A count of 5 displays as "x5".
        countLabel.text = "x" + count.ToString();
        icon.spriteName = propImg;
        SetVisible(true);
    }

    public void SetVisible(bool value)
    {
        gameObject.SetActive(value);
    }
}

/// <summary>
/// Shows the coins collected, the mission coins and a running total that opened chests can add to.
/// </summary>
public class UICoinSettlement : MonoBehaviour
{
    private const string IncrementFormat = "(+{0})";

    public UILabel collectLabel;
    public UILabel passedLabel;
    public UILabel totalLabel;

    private int total;

    public void Own(int collect, int missionComplete)
    {
        string collectText = collect.ToString();
        // The bonus is CoinAdd percent of the collected coins, truncated. Example: CoinAdd 15 and
        // collect 37 give 5.55, which becomes 5, and the label reads "37(+5)".
        int bonus = (int)(GirlDispose.Instance.girlAtbs.CoinAdd * collect / 100f);
        if (bonus > 0)
        {
            collectText += string.Format(IncrementFormat, bonus);
            // Only the bonus is credited to the saved pack here, not the collected or mission
            // coins.
            Save.GetPackData().CoinCount += bonus;
        }
        collectLabel.text = collectText;
        // Own resets total, so Add calls only accumulate correctly after it has run for the
        // current round.
        total = collect + missionComplete + bonus;
        // The passed label is optional; the total still includes missionComplete when the label is
        // absent.
        if (passedLabel != null)
        {
            passedLabel.text = missionComplete.ToString();
        }
        totalLabel.text = total.ToString();
    }

    public void Add(int chestCoins)
    {
        total += chestCoins;
        totalLabel.text = total.ToString();
    }
}

/// <summary>
/// Shown after a failed race. It offers shortcuts to car purchase, upgrade and the girl screen, or
/// closes and resumes play.
/// </summary>
public class UIFailGuide : UIBase
{
    public UIButton naviToBuyCar;
    public UIButton naviToUpgrade;
    public UIButton naviToGirl;
    public UIButton close;

    public override void OnLoad()
    {
        base.OnLoad();
        EventDelegate.Add(naviToBuyCar.onClick, BuyCar);
        EventDelegate.Add(naviToUpgrade.onClick, Upgrade);
        EventDelegate.Add(naviToGirl.onClick, ShowGirl);
        EventDelegate.Add(close.onClick, Close);
    }

    private void Close()
    {
        // The window is popped before MPControl.Begin runs.
        UIGlobal.PopOut();
        MPControl.instance.Begin();
    }

    /// <summary>
    /// Runs on every activation, not only the first, so the tutorial hook and the purchase-fail
    /// hiding repeat each time the guide appears.
    /// </summary>
    private void OnEnable()
    {
        Tutorial.instance.Enter(this);
        InfoPopControl.instance.HidePurchaseFail();
    }

    private void BuyCar()
    {
        JumpToUI("CarPurchase");
    }

    /// <summary>
    /// The popup is popped and the result flow finished before the jump, so the target screen does
    /// not open underneath them.
    /// </summary>
    private void JumpToUI(string name)
    {
        UIGlobal.PopOut();
        ResultControl.instance.Finish();
        UIChange.instance.JumpTo(name);
    }

    private void Upgrade()
    {
        JumpToUI("CarUpgrade");
    }

    private void ShowGirl()
    {
        JumpToUI("Girl");
    }
}

public class UIGiftPay : UIPopup
{
    public GameObject btn_get;
    public int cosumID = 8;

    public override void OnLoad()
    {
        // This handler is added before base.OnLoad, so it precedes anything the base class adds to
        // the same list.
        EventDelegate.Add(closeBtn.onClick, () =>
        {
            MPControl.instance.Begin();
        });
        base.OnLoad();
        UIEventListener.Get(btn_get).onClick += Buy;
    }

    private void Buy(GameObject go)
    {
        // Runs every close handler, including the MPControl.Begin one, before the store purchase
        // starts.
        EventDelegate.Execute(closeBtn.onClick);
        UIManager.GetUI<UIStore>().Item_buy(cosumID, false);
    }
}

/// <summary>
/// Keeps a pool of max chests created once. Each round uses the first total of them, in order, with
/// chest i showing owns[i].
/// </summary>
public class UIOpenChest : MonoBehaviour
{
    public const string ChestCloseFrame = "baoXiangTong";

    public Transform chestCenter;
    public GameObject chestPrefab;
    public UIChestBonus propBonus;
    public Action allOpened;
    public int max = 4;
    public int chestWidth = 100;

    private List<UIChest> unused;
    private int openedCount;
    /// <summary>
    /// Indexed by chest seq, which SetFace sets to the chest's pool index.
    /// </summary>
    private RewardProp[] owns;
    private int total;

    public event Action<int> gainCoins;

    /// <summary>
    /// Must run before Own, Show or Hide, because it allocates the pool and reward arrays. Chests
    /// start inactive and are subscribed to their opening event here.
    /// </summary>
    public void Init()
    {
        unused = new List<UIChest>(max);
        owns = new RewardProp[max];
        for (int i = 0; i < max; i++)
        {
            GameObject chestObject = NGUITools.AddChild(gameObject, chestPrefab);
            UIChest chest = chestObject.GetComponent<UIChest>();
            chest.opening += Chest_opened;
            chestObject.SetActive(false);
            unused.Add(chest);
        }
    }

    public void Hide()
    {
        for (int i = 0; i < total; i++)
        {
            unused[i].Hide();
        }
    }

    private void Chest_opened(int seq)
    {
        // The reward shown is the first PropInfo of the chest's RewardProp. Its image is resolved
        // through the Prop table and then the Img table.
        PropInfo propInfo = owns[seq].PropList[0];
        int propId = propInfo.PropId;
        Prop prop = CsvTable<Prop>.GetRow(propId);
        int imgId = prop.ImgID;
        string imgName = CsvTable<Img>.GetRow(imgId).Name;
        unused[seq].bonus.Set(imgName, propInfo.PropCount);
        bool isCoin = prop.Type == (int)PropType.Coin;
        if (isCoin)
        {
            // Raised without a null check, so something must subscribe before a coin chest opens;
            // UISettlement.OnLoad does.
            gainCoins(propInfo.PropCount);
        }
        openedCount++;
        // UIChest lets each chest open only once, so openedCount reaches total exactly when the
        // last chest opens. Resetting it makes the next round start from zero.
        if (openedCount >= total)
        {
            openedCount = 0;
            if (allOpened != null)
            {
                allOpened();
            }
        }
    }

    public void Own(List<RewardProp> chests)
    {
        // Extra chests are dropped: 6 rewards with a pool of 4 show 4 chests.
        total = Mathf.Min(owns.Length, chests.Count);
        for (int i = 0; i < total; i++)
        {
            owns[i] = chests[i];
        }
        float start = GetStart(total, chestWidth);
        Vector3 localPos = Vector3.zero;
        for (int i = 0; i < total; i++)
        {
            int propId = owns[i].Id;
            // The closed look comes from the RewardProp's own Id, while Chest_opened shows the
            // contents from PropList[0].
            int imgId = CsvTable<Prop>.GetRow(propId).ImgID;
            string closeFrame = CsvTable<Img>.GetRow(imgId).Name;
            // With total 4 and width 100, start is -150, so the x positions are -150, -50, 50 and
            // 150, centred on chestCenter.
            localPos.x = i * chestWidth + start;
            unused[i].SetFace(i, closeFrame, localPos, chestCenter);
        }
    }

    public void Show()
    {
        for (int i = 0; i < total; i++)
        {
            unused[i].Show();
        }
    }

    /// <summary>
    /// Returns the x of the first widget so that the row is centred on zero.
    /// </summary>
    private static float GetStart(int widgetCount, int widgetWidth)
    {
        bool isOdd = widgetCount % 2 != 0;
        // Unary minus binds before the integer division, which truncates toward zero. A count of 3
        // gives -1 * 100 = -100, a count of 4 gives -200, and a count of 1 gives 0.
        float start = -widgetCount / 2 * widgetWidth;
        if (!isOdd)
        {
            // With an even count no widget sits at zero, so the row shifts half a width. The half
            // width is integer-divided, so a width of 101 shifts by 50.
            start += widgetWidth / 2;
        }
        return start;
    }
}

/// <summary>
/// Spins a transform and can restore the rotation it had at Init.
/// </summary>
[Serializable]
public class Cycle
{
    public Transform trans;
    public float rotateSpeed = 30f;
    public Vector3 dir = Vector3.forward;

    private Vector3 defEuler;

    public void Init()
    {
        defEuler = trans.eulerAngles;
    }

    public void Rotate()
    {
        // Rotates rotateSpeed degrees per second about dir in local space. It uses NGUI's RealTime
        // delta rather than Time.deltaTime.
        trans.Rotate(rotateSpeed * dir * RealTime.deltaTime);
    }

    /// <summary>
    /// Restores the angles captured by Init, so Init must run first.
    /// </summary>
    public void Reset()
    {
        trans.eulerAngles = defEuler;
    }
}

/// <summary>
/// A paid-revive prompt. A countdown skips the revive when it runs out, and the billing result
/// decides whether GKManager revives the player. Meanwhile a group pulses and wheels spin.
/// </summary>
public class UIRevive : UIBase
{
    private static int reviveDuration = 10;

    public Cycle[] rollCycles;
    public UILabel hintLabel;
    public UILabel cdLabel;
    public TextCd cd;
    public Transform bounceGroup;
    public Vector2 cdScale = new Vector2(0.8f, 2f);
    public float bounceDuration = 1f;
    public Vector2 bounceFactor = new Vector2(1f, 1.2f);

    private float price;
    private TweenVar bounceAnim;
    private float past;
    private int dir = 1;

    public event Action hide;

    public void Preset(string msg, float price)
    {
        hintLabel.text = msg;
        this.price = price;
    }

    public override void OnLoad()
    {
        base.OnLoad();
        // The two cdScale components become the two uniform scales passed to TextCd.
        cd = new TextCd(cdLabel, Vector3.one * cdScale.x, Vector3.one * cdScale.y);
        cd.finished += Skip;
        for (int i = 0; i < rollCycles.Length; i++)
        {
            rollCycles[i].Init();
        }
        // The tween covers one direction only, and Update plays it forward and then back. Halving
        // makes a full pulse last the configured time: 1 s becomes 0.5 s up and 0.5 s down.
        bounceDuration /= 2f;
        bounceAnim = new TweenVar(bounceFactor.x, bounceFactor.y, bounceDuration);
        bounceAnim.easeType = EaseType.EaseInOutSine;
        // Calling OnDisable here puts the bounce state and scale at their starting values before
        // the first show.
        OnDisable();
    }

    public override void OnShow()
    {
        base.OnShow();
        cd.Play(reviveDuration);
        // Both callbacks are assigned on each show, replacing whatever another screen set.
        Bill.instance.success = Success;
        Bill.instance.fail = Fail;
    }

    public void Revive()
    {
        Bill.instance.Begin(MoneyType.RMB, Config.ReviveRmb, Config.ReviveBillID, false, new int[0]);
        // Pausing stops the countdown from calling Skip while the payment is in progress.
        cd.Pause(true);
    }

    public void Skip()
    {
        Revived(false);
    }

    private void OnDisable()
    {
        // Only fail is cleared here; success stays assigned until another screen replaces it.
        Bill.instance.fail = null;
        past = 0f;
        dir = 1;
        bounceGroup.localScale = bounceFactor.x * Vector3.one;
    }

    private void Update()
    {
        // past moves forward while dir is 1 and backward while it is -1. The direction flips when
        // past passes bounceDuration or falls to 0, so past runs back and forth between the two.
        past += dir * RealTime.deltaTime;
        float scale = bounceAnim.Update(past);
        if (dir == 1 && past >= bounceDuration)
        {
            dir = -1;
        }
        if (dir == -1 && past <= 0f)
        {
            dir = 1;
        }
        bounceGroup.localScale = scale * Vector3.one;
        cd.Update();
        for (int i = 0; i < rollCycles.Length; i++)
        {
            rollCycles[i].Rotate();
        }
    }

    private void Success(int[] paras)
    {
        Revived(true);
    }

    private void Fail()
    {
        Revived(false);
    }

    /// <summary>
    /// Every outcome, whether paid, failed or timed out, ends here. It unpauses before stopping,
    /// reports the result to GKManager, raises hide and restores the wheel rotations.
    /// </summary>
    private void Revived(bool value)
    {
        cd.Pause(false);
        GKManager.SetRevive(value);
        cd.Stop();
        if (hide != null)
        {
            hide();
        }
        for (int i = 0; i < rollCycles.Length; i++)
        {
            rollCycles[i].Reset();
        }
    }
}

public class PopUpData
{
    public string title;
    public string intro;
}

public class TrialPopupData : PopUpData
{
    public int PropCarID;
    public int propID;
    public int propCount;
    public int lv;
    public TrialCar car;

    /// <summary>
    /// Copies the trial texts, the trial level, the car prop and the bonus prop and its count from
    /// the TrialCar row.
    /// </summary>
    public void Fill(TrialCar car)
    {
        this.car = car;
        intro = car.TrialIntro;
        title = car.TrialTitle;
        lv = car.UseLevel;
        PropCarID = car.PropCarID;
        propID = car.BuffPropID;
        propCount = car.BuffPropCount;
    }
}

public class SalePopupData : PopUpData
{
    public int pack_car_id;
    public bool enable = true;

    /// <summary>
    /// Sets only the sale texts and the store id; enable is left unchanged.
    /// </summary>
    public void Fill(TrialCar car)
    {
        title = car.SaleTitle;
        intro = car.SaleIntro;
        pack_car_id = car.StoreID;
    }
}

/// <summary>
/// Offers a car for sale after a trial popup has been shown.
/// </summary>
public static class CarSaleControl
{
    private static SalePopupData data;

    public static void Check()
    {
        CarTrialControl trialControl = CarTrialControl.instance;
        // Reading isPoped clears the flag, so a single trial popup allows only one sale check.
        bool poped = trialControl.isPoped;
        if (poped)
        {
            TrialCar car = trialControl.data.car;
            if (data == null)
            {
                data = new SalePopupData();
            }
            data.Fill(car);
            string carValue = CsvTable<Prop>.GetRow(car.PropCarID).Value;
            int carId;
            // The car prop's Value is the car id. A non-numeric value skips the sale popup.
            if (int.TryParse(carValue, out carId))
            {
                bool owned = Save.GetCarData().IsOwn(carId);
                if (!owned)
                {
                    ResultControl.instance.ShowSalePopup(data);
                }
            }
        }
    }
}

/// <summary>
/// Switches the sale popup between the layout for the sprite captured at Init and the normal car
/// layout.
/// </summary>
[Serializable]
public class CarSaleThings
{
    public GameObject[] beeThings;
    public Animator animator;
    public Transform normalPoint;
    public float normalScale = 1.5f;

    private Vector3 normalPos;
    private Vector3 beePos;
    private Transform carTrans;
    private string beeImg;

    public void Init(UISprite car)
    {
        // The sprite name and position at Init become the alternate image and position, so Init
        // must run before any SetBee call changes them.
        beeImg = car.spriteName;
        carTrans = car.transform;
        normalPos = normalPoint.localPosition;
        beePos = carTrans.localPosition;
    }

    public void SetBee(bool value, UISprite car, string imgName)
    {
        car.spriteName = value ? beeImg : imgName;
        car.MakePixelPerfect();
        // Only the normal layout is scaled up, by normalScale; the alternate layout uses unit
        // scale.
        carTrans.localScale = value ? Vector3.one : Vector3.one * normalScale;
        for (int i = 0; i < beeThings.Length; i++)
        {
            beeThings[i].SetActive(value);
        }
        animator.enabled = value;
        carTrans.localPosition = value ? beePos : normalPos;
    }
}

/// <summary>
/// A store popup for a car or a pack that contains one. If the item has a car, its max-level stats
/// are shown.
/// </summary>
public class UISalePopup : UIPopup
{
    public UIButton btn_buy;
    public UILabel speedLabel;
    public UILabel accLabel;
    public UILabel CornerSpeedLabel;
    public GameObject properties;
    public CarSaleThings things;
    public UISprite car;

    private int storeID;
    private string title;
    private string intro;
    private int carID = -1;
    private int CosumImgID = -1;
    private string imgName = string.Empty;

    public override void OnLoad()
    {
        base.OnLoad();
        EventDelegate.Add(btn_buy.onClick, Buy);
        things.Init(car);
    }

    private void Buy()
    {
        Close();
        UIManager.GetUI<UIStore>().Item_buy(storeID);
    }

    private void Close()
    {
        UIGlobal.PopOut();
    }

    /// <summary>
    /// The car lookup is cached by store id and redone only when pack_car_id changes. Title and
    /// intro are refreshed on every call, so this must run before SetContent.
    /// </summary>
    public void CheckCarPack(SalePopupData data, out int car_id)
    {
        if (storeID != data.pack_car_id)
        {
            carID = -1;
            imgName = string.Empty;
            storeID = data.pack_car_id;
            Dictionary<int, Prop> props = CsvTable<Prop>.GetTable();
            StoreItem item = CsvTable<StoreItem>.GetRow(data.pack_car_id);
            // For a pack, the first car-type prop among its contents is used. If there is none,
            // carID stays -1 and imgName stays empty.
            if (item.CosumType == (int)PropType.Pack)
            {
                List<PropInfo> pack = PropManager.GetPack(item.ContentID);
                for (int i = 0; i < pack.Count; i++)
                {
                    Prop prop = props[pack[i].PropId];
                    if (prop.Type == (int)PropType.Car)
                    {
                        carID = int.Parse(prop.Value);
                        imgName = CsvTable<Img>.GetRow(prop.ImgID).Name;
                        break;
                    }
                }
            }
            else if (item.CosumType == (int)PropType.Car)
            {
                // For a direct car item, the content id is the car's prop id.
                int contentId = item.ContentID;
                Prop prop = props[contentId];
                carID = int.Parse(prop.Value);
                imgName = CsvTable<Img>.GetRow(prop.ImgID).Name;
            }
            CosumImgID = item.ImgID;
        }
        car_id = carID;
        title = data.title;
        intro = data.intro;
        // A car id of 14 switches to the layout captured from the sprite at Init; any other id
        // uses imgName.
        bool isBee = carID == 14;
        things.SetBee(isBee, car, imgName);
    }

    public void SetContent()
    {
        // Car ids above zero show the stats at the car's max level; -1, meaning no car was found,
        // hides the stats block.
        bool hasCar = carID > 0;
        Transform root = transform;
        if (hasCar)
        {
            CarDataLoader loader = CarDataLoader.instance;
            int maxLevel = loader.GetMaxLevel(carID);
            CarLevelData levelData = loader.GetCarLevelData(carID, maxLevel);
            speedLabel.text = levelData.maxSpeed.ToString();
            accLabel.text = levelData.acc.ToString();
            CornerSpeedLabel.text = levelData.cornerSpeed.ToString();
        }
        properties.SetActive(hasCar);
        UIGlobal.GetChildWidget<UILabel>(root, "Back/Title").text = title;
        UIGlobal.GetChildWidget<UILabel>(root, "Back/Intro").text = intro;
    }
}

/// <summary>
/// The settlement panel for a lost race. It adds the fail text and a retry that goes back to the
/// ready screen.
/// </summary>
internal class UISettleFail : UISettlement
{
    public UILabel failLabel;
    public UIButton retry;

    public override void OnLoad()
    {
        base.OnLoad();
        EventDelegate.Add(retry.onClick, () =>
        {
            // Retry runs through UIChange.LoadAys instead of directly.
            UIChange.instance.LoadAys(Retry);
        });
    }

    public override void Own(ref RewardInfo info)
    {
        base.Own(ref info);
        failLabel.text = info.result;
    }

    private void Retry()
    {
        ResultControl.instance.ToReady(this);
    }
}

/// <summary>
/// The settlement panel for a won race. It shows the cup, the player level and a high-score flag,
/// and continues to the next level or the chapters screen.
/// </summary>
public class UISettleSuccess : UISettlement
{
    public UILabel result;
    public UIButton nextLevelBtn;
    public UIButton backBtn;

    private UISprite cup;
    private UISprite playerLevel;
    private GameObject highScore;

    public override void OnLoad()
    {
        base.OnLoad();
        Transform root = transform;
        cup = UIGlobal.GetChildWidget<UISprite>(root, "Title/Cup");
        playerLevel = UIGlobal.GetChildWidget<UISprite>(root, "Title/PlayerLevel");
        // The cup, the player level and the high-score marker are looked up once here, and Own
        // uses them later, so OnLoad must run before Own.
        highScore = root.FindChild("Title/HighScore").gameObject;
        EventDelegate.Add(nextLevelBtn.onClick, () =>
        {
            UIChange.instance.LoadAys(NextLevel);
        });
        EventDelegate.Add(backBtn.onClick, () =>
        {
            UIChange.instance.LoadAys(ChooseLevel);
        });
    }

    private void ChooseLevel()
    {
        ResultControl.instance.Finish();
        UIManager.GetUI<UIChapters>().RefleshBestGrade();
        UIChange.instance.JumpTo("Chapters");
    }

    private void NextLevel()
    {
        UIChapters chapters = UIManager.GetUI<UIChapters>();
        bool isStory = false;
        // If a next level was unlocked, the decision uses the current chapter's story flag.
        // Otherwise the next level is selected here and its type is checked.
        if (ResultControl.isUnlockNext)
        {
            isStory = chapters.IsCurStory;
        }
        else
        {
            GKType nextType = chapters.SelectNextLevel();
            isStory = nextType == GKType.story;
        }
        // Story levels go back to the chapter list instead of the ready screen.
        if (isStory)
        {
            ChooseLevel();
        }
        else
        {
            ResultControl.instance.ToReady(this);
        }
    }

    public override void Own(ref RewardInfo info)
    {
        base.Own(ref info);
        // RewardLevel is cast to int to index ResultCups, so its values must lie within that
        // array.
        cup.spriteName = UIGlobal.ResultCups[(int)info.RewardLevel];
        playerLevel.spriteName = UIGlobal.GetPlayerLevel(info.RewardLevel);
        highScore.SetActive(info.isMaxLevel);
        result.text = info.result;
    }
}

/// <summary>
/// The base settlement panel. It routes the reward chests through the shared UIOpenChest and the
/// coins through coinSettle, then moves the result flow on with ResultControl.next.
/// </summary>
public class UISettlement : UIBase
{
    private const string HaveChest = "点击打开↓宝箱↓领取奖励";
    private const string NoChest = "无";

    public Transform chestCenter;
    public UICoinSettlement coinSettle;
    public GameObject btns;
    public UILabel chestStatus;

    protected UIOpenChest openChest;

    private bool isZeroChest;

    /// <summary>
    /// Must run before OnShow, because OnShow reads isZeroChest. An empty PropList shows the
    /// no-chest text and lays out no chests.
    /// </summary>
    public virtual void Own(ref RewardInfo info)
    {
        // The shared chest controller is re-targeted to this panel's anchor before laying out
        // chests.
        openChest.chestCenter = chestCenter;
        isZeroChest = info.PropList.Count <= 0;
        chestStatus.text = isZeroChest ? NoChest : HaveChest;
        if (!isZeroChest)
        {
            openChest.Own(info.PropList);
            openChest.Show();
        }
        coinSettle.Own(info.CoinGather, info.CoinBase);
    }

    public override void OnLoad()
    {
        base.OnLoad();
        if (openChest == null)
        {
            // All settlement panels share ResultControl's single UIOpenChest.
            openChest = ResultControl.instance.openChest;
        }
        // Every panel subscribes to the shared controller, so InShowing ensures that only the
        // visible panel adds the chest coins.
        openChest.gainCoins += (int count) =>
        {
            if (InShowing())
            {
                coinSettle.Add(count);
            }
        };
        SetBtnsVisible(false);
    }

    private void ChestsOpened()
    {
        ResultControl.next();
    }

    public void SetBtnsVisible(bool value)
    {
        btns.SetActive(value);
    }

    public override void OnShow()
    {
        base.OnShow();
        // Assigned rather than added, so the panel shown most recently is the only one that
        // receives allOpened.
        openChest.allOpened = ChestsOpened;
        if (isZeroChest)
        {
            // With no chests, allOpened can never fire, so the flow moves on immediately.
            ResultControl.next();
        }
    }

    public override void OnHide()
    {
        base.OnHide();
        btns.SetActive(false);
        openChest.Hide();
    }
}

/// <summary>
/// Decides when to offer a trial car. Trials are ordered by TriggerTimes, index points at the next
/// one, and distinct failed levels are counted cumulatively; index and the count are saved.
/// </summary>
public class CarTrialControl
{
    private static CarTrialControl m_instance = new CarTrialControl();

    private List<TrialCar> trials;
    private bool isCached;
    private int index;
    private int failTimes;
    /// <summary>
    /// Set by Popup and cleared the first time isPoped is read.
    /// </summary>
    private bool poped;
    private int failLevel = -1;

    public static CarTrialControl instance
    {
        get { return m_instance; }
    }

    public TrialPopupData data { get; private set; }

    public bool isEnabled
    {
        get
        {
            // Cached runs first so that the first call loads trials and the saved progress.
            Cached();
            return index < trials.Count;
        }
    }

    public bool isPoped
    {
        get
        {
            if (poped)
            {
                poped = false;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Returns true when the failure should show a trial popup, with data already filled. Elude and
    /// gather levels never count.
    /// </summary>
    public bool OnFail(int levelID)
    {
        if (!isEnabled)
        {
            return false;
        }
        Cached();
        GKType levelType = GKManager.GetGKObject(levelID).gkType;
        if (levelType == GKType.elude || levelType == GKType.gather)
        {
            return false;
        }
        // Repeated failures on the same level count once until ClearFailLevel runs.
        if (failLevel != levelID)
        {
            failLevel = levelID;
            failTimes++;
            TrialCar trial = trials[index];
            int triggerTimes = trial.TriggerTimes;
            // failTimes is not reset when a trial fires. With triggers 2 and 5, failing two
            // distinct levels offers the first trial, and three more offer the second.
            if (failTimes >= triggerTimes)
            {
                if (data == null)
                {
                    data = new TrialPopupData();
                }
                data.Fill(trial);
                index++;
                Save.GetCarData().RecordTrial(index, failTimes);
                return true;
            }
        }
        return false;
    }

    private void Cached()
    {
        if (!isCached)
        {
            isCached = true;
            trials = new List<TrialCar>(3);
            index = Save.GetCarData().trialStep;
            failTimes = Save.GetCarData().failTimesInRace;
            Dictionary<int, TrialCar> table = CsvTable<TrialCar>.GetTable();
            foreach (KeyValuePair<int, TrialCar> pair in table)
            {
                trials.Add(pair.Value);
            }
            // Sorted ascending so that index order follows the rising failure thresholds.
            trials.Sort(CompareTriggerTimes);
        }
    }

    public void Popup()
    {
        poped = true;
        UITrialPopup popup = UIManager.GetUI<UITrialPopup>();
        popup.Set(data);
        WindowPop.instance.PopIn(popup.gameObject);
    }

    public void ClearFailLevel()
    {
        failLevel = -1;
    }

    private static int CompareTriggerTimes(TrialCar one, TrialCar other)
    {
        return one.TriggerTimes.CompareTo(other.TriggerTimes);
    }
}

/// <summary>
/// Offers a trial car and, when accepted, enters the current race level with that car and a bonus
/// prop.
/// </summary>
public class UITrialPopup : UIBase
{
    public UIButton btn_trial;

    private int carID;
    private int pID;
    private int pCount;
    private int trialLv;

    public override void OnLoad()
    {
        base.OnLoad();
        EventDelegate.Add(btn_trial.onClick, Trial);
    }

    private void OnEnable()
    {
        InfoPopControl.instance.HidePurchaseFail();
    }

    /// <summary>
    /// Shows loading, ends the settlement, sets the car at the trial level, loads the scene for the
    /// current race level, grants the prop and closes the popup.
    /// </summary>
    private void Trial()
    {
        UIManager.GetUI<UILoading>().Show();
        ResultControl.instance.SettleFinished();
        UIManager.GetUI<UIReady>().UseCar(carID, false, trialLv);
        SceneManager.LevelScene();
        SceneManager.EnterScene(RaceLevel.instance.id);
        Save.GetPackData().PickProp(pID, pCount);
        UIGlobal.PopOut();
    }

    /// <summary>
    /// Must run before Trial, which uses the car, level and prop values stored here. The prop label
    /// is the first child of the Prop sprite and reads the name followed by "x" and the count.
    /// </summary>
    public void Set(TrialPopupData data)
    {
        Transform root = transform;
        trialLv = data.lv;
        Dictionary<int, Prop> props = CsvTable<Prop>.GetTable();
        Prop carProp = props[data.PropCarID];
        carID = int.Parse(carProp.Value);
        string carImg = CsvTable<Img>.GetRow(carProp.ImgID).Name;
        UIGlobal.GetChildWidget<UISprite>(root, "TrialCar").spriteName = carImg;
        UIGlobal.GetChildWidget<UILabel>(root, "Title").text = data.title;
        UIGlobal.GetChildWidget<UILabel>(root, "Intro").text = data.intro;
        UISprite propSprite = UIGlobal.GetChildWidget<UISprite>(root, "Prop");
        int propImgId = props[data.propID].ImgID;
        propSprite.spriteName = CsvTable<Img>.GetRow(propImgId).Name;
        Transform propLabel = propSprite.transform.GetChild(0);
        propLabel.GetComponent<UILabel>().text = props[data.propID].Name + "x" + data.propCount.ToString();
        pID = data.propID;
        pCount = data.propCount;
    }
}

/// <summary>
/// Serializable so its ease and duration can be edited in Unity's inspector wherever a field of
/// this type appears.
/// </summary>
[Serializable]
public class AnimParas
{
    public EaseType ease;
    public float duration = 0.3f;
}

[Serializable]
public class ScaleParas
{
    public Vector3 localScale;
}

public class AlphaParas
{
}
