/*
 * Screen for viewing, recruiting, upgrading and choosing girls. OnLoad wires the buttons, and the
 * first OnShow hooks up the switcher, whose SwitchTo calls fill the name, level, cost, buttons and
 * property rows from the decoded data and the save. Recruit and Upgrade start a payment through
 * Bill tagged Bill_Recruit or Bill_Upgrade, and BillSuccess routes the result by that tag. Level n
 * reads levels[n - 1], whose cost is the one shown and paid while the girl is at level n.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGirl : UIBase
{
    /// <summary>
    /// Name shown for girls not yet unlocked.
    /// </summary>
    const string UnKnown = "****";
    /// <summary>
    /// Tags passed to Bill.Begin and read back as objs[0] in BillSuccess.
    /// </summary>
    const int Bill_Recruit = 0;
    const int Bill_Upgrade = 1;

    public UILabel nameLabel, info,lvLabel;
    public GameObject tpPrefab;
    public GirlDataLoader loader;
    public UIGirlProperty[] properties;
    public float TechPointWidth = 35f;
    public int MaxLevel = 10;
    public GirlSwitch switcher;
    public Cost cost;
    public SlipData[] slipParts;
    public GameObject lockSign;

    private GirlDecode curGirl;
    private OwnGirl own;
    private GirlSave girlSave;

    public UIButton btnRecruit, btnUpgrade, btnSelect;
    private UILabel selectLabel;
    private Transform selectTrans;
    private GameObject upgradeObj, selectObj, recruitObj;

    /// <summary>
    /// The select button sits at selectOrigin beside the upgrade button while the girl is owned.
    /// Once she is maxed it moves to centerPos, the same spot with x set to 0.
    /// </summary>
    private Vector3 centerPos, selectOrigin;
    private Dictionary<int, GirlPropertyFormat> formats;
    private GirlEnhance curLevel;

    private bool isCached;

    string unselectSprite = "AnNiuLvChe";
    string selectSprite = "AnNiuHuiSe";
    string[] propertyMsgs;
    /// <summary>
    /// Shared write position for filling propertyMsgs or a caller's array; each filler resets it to
    /// 0.
    /// </summary>
    int index;
    int[] tempPropertyLvs;
    /// <summary>
    /// Set by UpgradeSuccess and cleared by the switcher's begin event and by Reflesh.
    /// </summary>
    bool isSuccessSliped;
    bool isBillEnable;
    /// <summary>
    /// One flag per property row: whether its enhance changes between the current and next level,
    /// filled by GetUpgradeDifference.
    /// </summary>
    bool[] differences;

    public override void OnLoad()
    {
        base.OnLoad();
        loader = GirlDataLoader.instance;
        formats = CsvTable<GirlPropertyFormat>.GetTable();
        girlSave = Save.GetGirlData();

        // Three slots, one per property row.
        differences = new bool[3];
        tempPropertyLvs = new int[3];

        EventDelegate.Add(btnUpgrade.onClick, Upgrade);
        EventDelegate.Add(btnSelect.onClick, Selected);
        EventDelegate.Add(btnRecruit.onClick, Recruit);
        upgradeObj = btnUpgrade.gameObject;
        selectObj = btnSelect.gameObject;
        selectTrans = selectObj.transform;
        selectLabel = selectTrans.FindChild("Label").GetComponent<UILabel>();
        recruitObj = btnRecruit.gameObject;

        selectOrigin = selectTrans.localPosition;
        centerPos = selectOrigin; centerPos.x = 0f;
        for (int i = 0; i < slipParts.Length; i++)
        {
            slipParts[i].Init();
        }
    }

    /// <summary>
    /// Runs the one-time setup on first show, after OnLoad, because the property rows build their
    /// tech points from this screen's MaxLevel, prefab and width.
    /// </summary>
    void Cached()
    {
        if (!isCached)
        {
            isCached = true;
            switcher.OnLoad();
            switcher.switchTo += SwitchTo;
            switcher.checkUnlocked += CheckGirlUnlocked;
            switcher.begin += delegate()
            {
                isSuccessSliped = false;
                SlipEffect.instance.PingPong();
            };
            propertyMsgs = new string[properties.Length];
            for (int i = 0; i < properties.Length; i++)
            {
                properties[i].Ready(this);
            }
        }
    }

    void CheckGirlUnlocked(int id)
    {
        bool unlock = girlSave.unlock.Check(id);
        switcher.Unlock(unlock);
    }

    public override void OnShow()
    {
        base.OnShow();
        Cached();
        UI3D.instance.Change(HallType.Warehouse);
        // Points Bill's payment result at BillSuccess each time the screen shows.
        Bill.instance.success = BillSuccess;
        SlipEffect.instance.Begin(slipParts,Reflesh);
    }

    void OnEnable()
    {
        Tutorial.instance.Enter(this);
        // Opens the switcher on the saved selected girl.
        switcher.OnShow(girlSave.selected);
    }

    void Reflesh()
    {
        // Reloads the switcher's target unless an upgrade just changed the view or no target is
        // set (targetID 0 or less); the flag is cleared either way.
        if (!isSuccessSliped && switcher.targetID>0)
        {
            SwitchTo(switcher.targetID);
        }
        isSuccessSliped = false;
    }

    public void SwitchTo(int girlID)
    {
        bool unlock = girlSave.unlock.Check(girlID);
        curGirl = loader.decodeGirls[girlID];
        AudioManager.Instance.PlayAudio(curGirl.data.SE);
      
        // Locked and not-owned girls are shown at level 1.
        int lv = 1;
        string name = unlock ? curGirl.data.Name : UnKnown;
        bool isowned = false ;
        lockSign.SetActive(!unlock);
        if (!unlock)
        {
            string condition = UnlockSearch.instance.girl.GetInfo(girlID);
            ShowUnlock(condition);
            cost.Show((MoneyType)curGirl.data.CostType, curGirl.data.Cost);
        }
        else
        {
            own = girlSave.FindOwn(girlID);
            isowned = own != null;
            if (isowned)
            {
                lv = own.lv;
                // A girl at MaxLevel hides upgrade and cost; otherwise the cost from levels[lv -
                // 1] is shown.
                bool isMax = own.lv == curGirl.MaxLevel;
                if (isMax)
                {
                    Max();
                }
                else
                {
                    GirlEnhance level = curGirl.levels[lv-1];
                    cost.Show(level.costType, level.cost);
                    Owned(true);
                }
                bool isSelected = girlSave.selected == girlID;
                PlaySelectEffect(isSelected);
            }
            else
            {
                cost.Show((MoneyType)curGirl.data.CostType, curGirl.data.Cost);
                Owned(false);
            }
        }

        nameLabel.text = name;
        lvLabel.text = lv.ToString();
        // Property texts come from the current level's enhances, each format filled with its first
        // two values, in the dictionary's enumeration order.
        GirlEnhance curLevel = curGirl.levels[lv-1];
        index = 0;
        foreach (var one in curLevel.enhances)
        {
            string msg = formats[one.Key].Detail;
            propertyMsgs[index] = string.Format(msg, one.Value.values[0], one.Value.values[1]);
            index++;
        }
        for (int i = 0; i < properties.Length; i++)
        {
            // Owned girls use their saved per-property level where one exists, else the girl's
            // level; for example, lv 3 with saved {2, 3} gives 2, 3, 3 for three rows.
            int propertyLv = isowned && own.propertyLvs.Length > i ? own.propertyLvs[i] : lv;
            properties[i].Load(curGirl.maxes[i], propertyLv, propertyMsgs[i]);
        }
        if (isowned)
        {
            HighlightNextLevel(lv);
        }
    }

    /// <summary>
    /// Called with the owned level before this upgrade is recorded. It clamps to MaxLevel - 1 and
    /// shows texts from levels[curLv], the new level. Each row whose enhance changes between levels
    /// curLv and curLv + 1 goes up by one, and the new level's cost shows if that entry exists. For
    /// curLv 2, texts and cost come from levels[2] and the differences from levels[1] against
    /// levels[2].
    /// </summary>
    void RefleshProperties(int curLv)
    {
        if (curLv >= curGirl.MaxLevel)
        {
            curLv = curGirl.MaxLevel - 1;
        }
        GirlEnhance curLevel = curGirl.levels[curLv];
        index = 0;
        foreach (var one in curLevel.enhances)
        {
            string msg = formats[one.Key].Detail;
            propertyMsgs[index] = string.Format(msg, one.Value.values[0], one.Value.values[1]);
            index++;
        }
        GetUpgradeDifference(curLv);
        for (int i = 0; i < properties.Length; i++)
        {
            int lv = properties[i].lv;
            lv = differences[i] ? lv + 1 : lv;
            properties[i].Load(curGirl.maxes[i], lv, propertyMsgs[i]);
        }

        if (curLv < curGirl.levels.Count)
        {
            GirlEnhance level = curGirl.levels[curLv];
            cost.Show(level.costType, level.cost);
        }
    }

    /// <summary>
    /// Fills temps with the given girl's descriptions at level lv, read from levels[lv - 1]; temps
    /// needs a slot for every enhance.
    /// </summary>
    public void Getproperties(int id, int lv, ref string[] temps)
    {
        GirlDecode curGirl = loader.decodeGirls[id];
        GirlEnhance curLevel = curGirl.levels[lv -1];
        index = 0;
        foreach (var one in curLevel.enhances)
        {
            string msg = formats[one.Key].Detail;
            temps[index] = string.Format(msg, one.Value.values[0], one.Value.values[1]);
            index++;
        }
    }

    public void Upgrade()
    {
        int billID = 0;
        // RMB payments look up their bill ID from the GirlBill row keyed by the price; other
        // currencies pass 0.
        if (cost.type == MoneyType.RMB)
        {
            GirlBill girlBillData = CsvTable<GirlBill>.GetRow(cost.count);
            billID = girlBillData.BillID;
        }
        Bill.instance.Begin(cost.type, cost.count, billID, true, new int[] { Bill_Upgrade });
    }

    void UpgradeSuccess()
    {
        // Tells Reflesh to skip reloading the girl once.
        isSuccessSliped = true;
        SlipEffect.instance.PingPong();
        int curLv = own.lv;
        RefleshProperties(curLv);
        // curLv now holds the new level; for example, 4 becomes 5, and with MaxLevel 5 the upgrade
        // and cost controls are hidden.
        curLv++;
        bool isMax = curLv >= curGirl.MaxLevel;
        if (!isMax)
        {
            HighlightNextLevel(curLv);
        }
        else
        {
            Max();
        }
        lvLabel.text = curLv.ToString();
        for (int i = 0; i < properties.Length; i++)
        {
            // Saves each row's level after RefleshProperties has raised the changed ones.
            tempPropertyLvs[i] = properties[i].lv;
        }
        girlSave.Record(curGirl.data.ID, curLv, tempPropertyLvs, isMax);
        AchDispose.RefreshAchDict();
        UIseLoader.SendTongJi("use_Girl");
    }

    public void Recruit()
    {
        Girl data = curGirl.data;
        // Girls with a store ID are bought through the store, whose callback runs RecruitSuccess
        // directly; the others go through Bill with the recruit tag.
        bool isFromStore = data.InStoreID>0;
        if (isFromStore)
        {
            UIStore store = UIManager.GetUI<UIStore>();
            store.Item_buy(data.InStoreID,delegate()
            {
                RecruitSuccess();
            });
        }
        else
        {
            Bill.instance.Begin(cost.type, cost.count, data.BillID, true, new int[] { Bill_Recruit });
        }
    }

    void BillSuccess(int[] objs)
    {
        int key = objs[0];
        switch (key)
        {
            case Bill_Recruit://招募成功
                RecruitSuccess();
                break;
            case Bill_Upgrade://训练完成
                UpgradeSuccess();
                break;
            default:
                break;
        }
        // Marks the save as changed after any payment result, whatever its tag.
        SaveCheck.Changed();
    }

    public void RecruitSuccess()
    {
        int girlID = curGirl.data.ID;
        girlSave.Own(girlID);
        Statistics s = CsvTable<Statistics>.GetRow(girlID);
        if (s != null)
        {
            UIseLoader.SendTongJi(s.EventKey);
        }
        own = girlSave.FindOwn(girlID);
        Owned(true);
        // A new recruit is level 1, so the level 1 entry gives the next upgrade's cost.
        GirlEnhance level= curGirl.levels[0];
        cost.Show(level.costType, level.cost);
        HighlightNextLevel(1);
        // A newly recruited girl is made the selected one straight away.
        Selected();
        PopNotity.instance.Pop(1, curGirl.data.Name);
        
    }

    public void Selected()
    {
        girlSave.selected = curGirl.data.ID;
        PlaySelectEffect(true);
        PopNotity.instance.Pop(2);

    }

    void PlaySelectEffect(bool isSelected)
    {
        btnSelect.normalSprite = isSelected ? selectSprite : unselectSprite;
        selectLabel.text = isSelected ? "已选定" : "选定";
    }

    void HighlightNextLevel(int curLv)
    {
        if (curLv < curGirl.MaxLevel)
        {
            // Runs only below MaxLevel, where levels[curLv] exists; rows whose enhance changes at
            // the next level get their next tech point highlighted.
            GetUpgradeDifference(curLv);
            for (int i = 0; i < differences.Length;i++ )
            {
                if (differences[i])
                {
                    properties[i].Highlight();
                }
            }
        }
    }

    public void GetUpgradeDifference(int lv)
    {
        GirlEnhance curLevel = curGirl.levels[lv -1];
        GirlEnhance nextLevel = curGirl.levels[lv];
        
        // This local index shadows the field; the flags follow the next level's enhance order,
        // each looked up by key in the current level.
        int index = 0;
        foreach (var one in nextLevel.enhances)
        {
            int key = one.Key;
            bool other = curLevel.enhances[key].UnEqual(one.Value);
            differences[index] = other;
            index++;
        }
    }

    void Max()
    {
        info.gameObject.SetActive(false);
        selectTrans.localPosition = centerPos;
        selectObj.SetActive(true);
        upgradeObj.SetActive(false);
        recruitObj.SetActive(false);
        cost.gameObject.SetActive(false);
    }

    void ShowUnlock(string msg)
    {
        // Locked layout: the unlock condition replaces all three buttons.
        info.text = msg;
        info.gameObject.SetActive(true);
        selectObj.SetActive(false);
        upgradeObj.SetActive(false);
        recruitObj.SetActive(false);
    }

    /// <summary>
    /// When value is true, upgrade and select show, with select at its original spot; when false,
    /// only recruit shows. Cost shows either way.
    /// </summary>
    void Owned(bool value)
    {
        info.gameObject.SetActive(false);
        selectTrans.localPosition = selectOrigin;
        recruitObj.SetActive(!value);
        upgradeObj.SetActive(value);
        selectObj.SetActive(value);
        cost.gameObject.SetActive(true);
    }

    public override void OnHide()
    {
        base.OnHide();
        switcher.OnHide();
        SlipEffect.instance.Stop();
        SaveCheck.OnLeaveUI();
    }

}
