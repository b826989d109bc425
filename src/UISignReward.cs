/*
 * Seven-slot daily sign-in panel. Check must run first: it stores the login save and decides
 * whether today's reward was already taken. Load then fills each child grid with its reward icon
 * and text and marks the days before the current one as taken. Geted grants today's reward once,
 * records today's date and shows a reward popup whose closing opens the announcement through
 * BulletinLoader.Pop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sunny;

/*
 *  签到奖励数据
 * */

public class UISignReward : MonoBehaviour
{
	private const int Week = 7;

	/// <summary>
	/// 是否领取过
	/// </summary>
	public bool isGeted { get; private set; }
	//签到数据
	private UISignGrid[] grids;

	public Transform group;

	private LoginSave save;
	private int day;

	public void Check(LoginSave save)
	{
	    this.save = save;
	    // 如果首次登陆游戏
	    if (string.IsNullOrEmpty(save.lastQuit))
	    {
	        isGeted = false;
	        return;
	    }

	    // 1）如果日期不同，则可以签到
	    TimeSpan time = DateTime.Now - Convert.ToDateTime(save.lastQuit);
	    // lastQuit is stored as a date without a time, so it parses to midnight and any later
	    // calendar day gives at least one whole day. Example: stored yesterday and now 08:00 gives
	    // 32 hours, so Days is 1 and signing is allowed; the same day gives Days 0.
	    bool isLate = time.Days > 0;
	    isGeted = !isLate;
	}

	public void Load()
	{
	    Dictionary<int, SignReward> rewards= CsvTable<SignReward>.GetTable();
	    int childCount = group.childCount;
	    grids = new UISignGrid[childCount];

	    bool isGet = false;

	    // Today's slot is signDays modulo 7: with signDays 9, day is 2, so slots 0 and 1 show as
	    // taken.
	    int days= save.signDays;
	    //计算今日天数
	    day = days % Week;

	    for (int i = 0; i < grids.Length; i++)
	    {
	        Transform t = group.GetChild(i);
	        UISignGrid grid = t.GetComponent<UISignGrid>();

	        // 计算第几个
	        string sortIndex = string.Format("第{0}天", i+1);
	        t.FindChild("Title").GetComponent<UILabel>().text = sortIndex;

	        // Rewards are looked up by each grid's own id, not by its position; only the title
	        // uses the position.
	        SignReward reward = rewards[grid.id];
	        string icon = CsvTable<Img>.GetRow(reward.ImgID).Name;
	        string desciption = GetDescription(reward.PropID, reward.Count);
	        isGet = i < day;

	        grid.Load(icon, desciption, isGet,reward.Scale);
	        grids[i] = grid;
	    }
	}

	private void UpdateGetTime()
	{
	    // Stores the short date only, which matches how Check parses it.
	    save.lastQuit = DateTime.Now.ToShortDateString();
	    save.Update();
	}

	private string GetDescription(int propId, int count)
	{
	    string name = CsvTable<Prop>.GetRow(propId).Name;
	    string suffix = string.Format("x{0}", count);
	    return name + suffix;
	}


	/// <summary>
	/// 签到
	/// </summary>
	public void Geted()
	{
	    // Repeated calls after the reward is taken do nothing.
	    if (isGeted) return;
	    isGeted = true;
	    grids[day].Geted();
	    GetSignBonus();
	    UpdateGetTime();
	}

    private void GetSignBonus()
    {
        // 为玩家赠送奖励
        int id = grids[day].id;
        SignReward sr = CsvTable<SignReward>.GetRow(id);
        Prop p = CsvTable<Prop>.GetRow(sr.PropID);
        PropType t = (PropType)p.Type;
        float timesDouble= VipSystem.instance.bonusTimes;
        int vipExtra = 0;
        if (sr.IsVipEnable)
        {
            // VIP bonus for eligible rewards: Count 100 with bonusTimes 1.5 adds floor(50) = 50,
            // so 150 is granted and shown with the VIP suffix; a bonusTimes of 1 adds nothing.
            vipExtra = (Mathf.FloorToInt(sr.Count * (timesDouble - 1f)));
        }

        int count = sr.Count + vipExtra;
        switch (t)
        {
            case PropType.Coin:
                // Coins and diamonds update the pack totals and fire refresh events; other prop
                // types go through PickProp.
                Save.GetPackData().CoinCount += count;
                EventManager.TriggerEvent(EventKey.RefleshCoin);
                break;
            case PropType.Diamond:
                Save.GetPackData().DiamondCount += count;
                EventManager.TriggerEvent(EventKey.RefleshDiamond);
                break;
            default:
                Save.GetPackData().PickProp(p.ID, count);
                break;
        }
        // Closes the sign-in popup before the reward popup opens.
        WindowPop.instance.PopOut();
        UISinglePopup ui = UIManager.GetUI<UISinglePopup>();
        string countString = string.Empty;
        if (vipExtra <= 0)
        {
            countString = sr.Count.ToString();
        }
        else
        {
            countString = string.Format("{0}(VIP加成)", sr.Count + vipExtra);
        }
        ui.Set(t, p.Name, p.ImgID, countString);
        WindowPop.instance.PopIn(ui.gameObject);
        // AfterGet removes itself, so it runs once for this popup's closing.
        ui.closed+=AfterGet;	
    }

    void AfterGet()
    {
        // Unsubscribes first, then asks the announcement loader to pop, which shows it only when a
        // refresh is flagged.
        UISinglePopup ui = UIManager.GetUI<UISinglePopup>();
        ui.closed -= AfterGet;
        //打开公告
        BulletinLoader.Instance.Pop();
    }

    public void ShowVipSigns()
    {
        for (int i = 0; i < grids.Length; i++)
        {
            SignReward sr = CsvTable<SignReward>.GetRow(grids[i].id);
            if (sr.IsVipEnable)
            {
                //实例化VIP签章，并修正他的位置
                GameObject obj= NGUITools.AddChild(grids[i].gameObject, vipSignPrefab);
                // Needs the grids from Load; the VIP mark is placed at a fixed local offset on
                // each eligible grid.
                obj.transform.localPosition = new Vector3(-65f, 35f, 0f);
            }
        }
    }

    public GameObject vipSignPrefab;
}
