/*
 * Builds a vertically scrolling, auto-rotating list of activity banners. Sale entries come from a
 * JSON config and start a store purchase, while jump entries open another UI. OnLoad must run
 * first: it caches the panel, scroll view, spring panel and wrap content, fills the list and
 * subscribes to the store's deal event. A click records the clicked sale as the pending purchase,
 * and the deal event then removes a non-consumable item, waiting until the spring panel stops
 * moving. Auto-roll advances one item each time the clock completes, any clip movement restarts
 * that wait, and scrolling and rolling are both turned off when one or no entry remains.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Sunny;

public class ActivityBase
{
    public int imgID;
    public GameObject pic;
}

public class SaleActivity : ActivityBase
{
    public int storeID;
    /// <summary>
    /// 不可消耗道具，售卖完了之后就无法出现了
    /// </summary>
    [JsonFx.Json.JsonIgnore]
    public bool isNonCosum = false;
}

public class JumpActivity : ActivityBase
{
    /// <summary>
    /// When true, the click pops the target UI through WindowPop; otherwise it calls Show on it.
    /// </summary>
    public bool isPopup;
    /// <summary>
    /// Name passed to UIManager.GetUIObject to find the UI that the click opens.
    /// </summary>
    public string uiEntry = string.Empty;
}

public class UIActivityContainer : MonoBehaviour
{
    public GameObject activityPrefab;
    /************************************************/

    private UIScrollView scroll;
    private UIPanel panel;
    private UIWrapContent wrapContent;

    public GameObject group;
    private bool isCached = false;


    /// <summary>
    /// 大于一个，才启动自动滚动
    /// </summary>
    private bool isRollEnable = true;
    /// <summary>
    /// Spring panel that eases the list to a target; its finished callback is also where a pending
    /// removal is carried out.
    /// </summary>
    private SpringPanel sp;
    private bool isSameOne = true;
    /// <summary>
    /// Index of the child last snapped to by OnDragFinished.
    /// </summary>
    private int cur;

    /// <summary>
    /// 自动滚动周期
    /// </summary>
    public float autoRollDuration = 3f;
    /// <summary>
    /// Timer that drives auto-roll; it is cleared on every clip move, so dragging restarts the
    /// countdown.
    /// </summary>
    private Clock clock;
    private float warpY = 0f;

    private Vector3 faPos;

    /// <summary>
    /// 列表的数据
    /// </summary>
    private List<ActivityBase> datas;
    
    /// <summary>
    /// Number of banner slots visible at once; with fewer children the background is shrunk to fit
    /// them.
    /// </summary>
    private const int MaxAtScreen = 3;

    public UISprite back;

    /// <summary>
    /// Set when a non-consumable purchase succeeds; the spring panel's finished callback then
    /// removes the bought entry.
    /// </summary>
    private bool isDel = false;
    /// <summary>
    /// Sale entry whose purchase is in progress; while it is set, further banner clicks start no
    /// purchase.
    /// </summary>
    private SaleActivity buying = null;

    /// <summary>
    /// At or below this many entries, scrolling and auto-roll are disabled.
    /// </summary>
    private const int RollDisableCount = 1;

    /// <summary>
    /// Kept so that RemoveDoubleReward can remove the same entry it added.
    /// </summary>
    private JumpActivity exchangeA = null;
    /// <summary>
    /// 架构
    /// </summary>
    public void OnLoad()
    {
        //道具进行变化的时候，进行消息事件
        UIManager.GetUI<UIStore>().dealSuccess += UIActivityContainer_deal;

        // The list is built first, because ModifyClipRegion and CheckRollEnable below read the
        // wrap content and the data list it creates.
        AddActivities();
        warpY = wrapContent.transform.localPosition.y;
        this.clock = new Clock();
        ModifyClipRegion();

        CheckRollEnable();
    }

    private void RemoveActivity(ActivityBase a)
    {
        // Moves the panel back to the top and clears its clip offset before the child is removed,
        // so the remaining banners are laid out from the first slot.
        GameObject pic = a.pic;
        pic.SetActive(false);
        Vector3 p = panel.transform.localPosition;
        p.y = 0;
        panel.transform.localPosition = p;
        panel.clipOffset = Vector2.zero;
        wrapContent.Remove(pic);
        ModifyClipRegion();
        datas.Remove(a);
        CheckRollEnable();
    }

    /// <summary>
    /// 收窄剪切区域
    /// </summary>
    private void ModifyClipRegion()
    {
        // Example: two children with an itemSize of 100 give a background height of 200; at three
        // or more children the height is left as it is.
        int count = wrapContent.mChildren.size;
        if (count < MaxAtScreen)
        {
            back.height = count * wrapContent.itemSize;
        }
    }

    private void CheckRollEnable()
    {
        // With zero or one entry the scroll view is disabled too, so a single banner cannot be
        // dragged.
        if (datas.Count <= RollDisableCount)
        {
            this.isRollEnable = false;
            this.scroll.enabled = false;
        }
        else
        {
            this.isRollEnable = true;
            this.scroll.enabled = true;
        }
    }


    #region 商店增加
    /// <summary>
    /// 增加商店
    /// </summary>
    private void AddActivities()
    {
        if (!this.isCached)
        {
            this.panel = NGUITools.FindInParents<UIPanel>(group);
            // Any clip movement, whether from dragging or springing, restarts the auto-roll timer.
            this.panel.onClipMove += delegate(UIPanel p)
            {
                this.clock.Clear();
                return;
            };

            this.scroll = panel.GetComponent<UIScrollView>();
            this.scroll.onDragFinished += OnDragFinished;

            this.sp = panel.GetComponent<SpringPanel>();
            // Removal waits for the spring to end so the list is not changed while it is moving;
            // isDel is the flag set by the deal handler.
            sp.onFinished += delegate()
            {
                if (isDel)
                {
                    isDel = false;
                    RemoveActivity(buying);
                    buying = null;
                }
            };
            wrapContent = group.GetComponent<UIWrapContent>();
        }

        datas = new List<ActivityBase>(5);
        SaleActivity[] activities = JsonManager.StringToObject<SaleActivity[]>(Config.HuoDongJason);

        int count = activities.Length;
        bool isVisible = true;
        int storeIndex = -1;
        // Entries that UIStore.CheckPresent rejects are skipped, so sold-out items get no banner;
        // each remaining entry gets a child whose sprite and button use the image name from the
        // Img table.
        for (int i = 0; i < count; i++)
        {
            storeIndex = activities[i].storeID;
            //获取到对应的GameObject,判断其是否已经被买了
            isVisible = UIStore.CheckPresent(storeIndex);
            //做生意的时候可能会改变对应的内容
            if(!isVisible) continue;
            GameObject obj = NGUITools.AddChild(group, activityPrefab);

            string icon = CsvTable<Img>.GetRow(activities[i].imgID).Name;
            activities[i].pic = obj;
            obj.name = icon;
            obj.GetComponent<UISprite>().spriteName = icon;
            UIButton btn = obj.GetComponent<UIButton>();
            btn.normalSprite = icon;
            EventDelegate.Add(btn.onClick, OnClick);

            activities[i].isNonCosum = CsvTable<StoreItem>.GetRow(storeIndex).IsNonCosum;
            datas.Add(activities[i]);
        }

        // Lays out the newly added children in the wrap content.
        wrapContent.SortBasedOnScrollMovement();
    }

    void UIActivityContainer_deal(bool success, int id)
    {
        //如果沒有尋找到的購買自身，幾乎就是死了
        if (buying == null && success)
        {
            // A successful deal with no pending banner purchase came from elsewhere, so any
            // non-consumable sale banner with that store id is removed.
            for (int i = 0; i < datas.Count; i++)
            {
                SaleActivity sa = datas[i] as SaleActivity;
                if (sa!=null&&sa.storeID == id&&sa.isNonCosum)
                    RemoveActivity(datas[i]);
            }

            return;
        }
        if (success)
        {
            //如果这个道具是非消耗道具，那么立即移除；否则的话，...
            if (buying.storeID == id)
            {
                // Only the pending banner's own id is handled here; a deal for another id leaves
                // buying as it is.
                bool isNoneCosum = CsvTable<StoreItem>.GetRow(id).IsNonCosum;
                //精准标记
                if (isNoneCosum)
                {
                    isDel = true;
                    // When the spring panel is idle, nothing would fire onFinished, so it is
                    // called directly to remove the entry now; otherwise removal waits for the
                    // spring to finish.
                    if (!sp.enabled) sp.onFinished();
                }
                else
                {//清理购买者的购买
                    buying = null;
                }
            }
        }
        else
        {//清理购买者的购买
            buying = null;
        }
    }

    private void OnClick()
    {
        // The clicked button's object is matched against each sale entry's pic; jump entries are
        // skipped because their clicks are wired separately in Add.
        GameObject currentObj = UIButton.current.gameObject;
        for (int i = 0; i < datas.Count; i++)
        {
            SaleActivity sa = datas[i] as SaleActivity;
            if (sa == null) continue;
            if (buying == null &&
               datas[i].pic == currentObj)
            {
                buying = sa;
                UIManager.GetUI<UIStore>().Item_buy(buying.storeID);
            }
        }
    }

    #endregion

    // 调整到合适的位置
    private void OnDragFinished()
    {
        // Ignores drags that end while the spring panel is still moving.
        if (sp.enabled) return;

        // Picks the child nearest the clip centre, measured as its y minus clipOffset y; only
        // distances under one itemSize count, otherwise index 0 is used. Example: a child at y
        // -200 with clipOffset y -180 is 20 away, so curOffset is -20 and the target moves the
        // panel 20 units up.
        int curPos = 0;
        float curDis = wrapContent.itemSize;
        for (int j = 0; j < wrapContent.mChildren.size; j++)
        {
            float d = wrapContent.mChildren[j].localPosition.y;
            d -= panel.clipOffset.y;
            d = Mathf.Abs(d);
            if (d < curDis)
            {
                curDis = d;
                curPos = j;
            }
            else continue;
        }
        float lastDis = wrapContent.mChildren[curPos].localPosition.y;
        float curOffset = lastDis - panel.clipOffset.y;
        Vector3 target = panel.transform.localPosition - curOffset * Vector3.up;

        // Records whether this snap landed on the same child as the previous one.
        isSameOne = cur == curPos;
        if (!isSameOne) this.cur = curPos;

        sp.target = target;
        sp.enabled = true;
    }


    void Update()
    {
        if (!this.isRollEnable) return;
        if (!this.clock.isDone(ref this.autoRollDuration)) return;

        // Snaps to the next whole item. With itemSize 100 and panel y 250, integer division gives
        // 2, plus one gives 3, so the spring target is y 300.
        int child = wrapContent.itemSize;
        Vector3 node = panel.transform.localPosition;
        int newY = (int)node.y / child + 1;
        node.y = newY * child;
        sp.target = node;
        sp.enabled = true;
    }

    /// <summary>
    /// 复位to自动轮播节点
    /// </summary>
    public void Reset()
    {
        // Returns the list to the first item by zeroing both the clip offset and the panel
        // position.
        panel.clipOffset = Vector2.zero;
        panel.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 增加双倍兑换
    /// </summary>
    public void AddDoubleReward()
    {
        // The image id serves as the identity check, so repeated calls add this entry only once.
        if (IsExists(1305)) return;
        exchangeA = new JumpActivity();
        exchangeA.imgID = 1305;
        //当前仅当有Popup时，
        exchangeA.uiEntry = "UIExchange";
        exchangeA.isPopup = true;
        Add(exchangeA);
    }

    /// <summary>
    /// 爱拍
    /// </summary>
    public void AddAiPai()
    {
        // The same duplicate guard by image id.
        if (IsExists(1306)) return;
        JumpActivity a=new JumpActivity();
        a.imgID = 1306;
        a.uiEntry = "UIAiPai";
        a.isPopup = true;
        Add(a);
    }

    /// <summary>
    /// 减少双倍兑换
    /// </summary>
    public void RemoveDoubleReward()
    {
        if (this.exchangeA != null)
        {
            RemoveActivity(exchangeA);
        }
    }

    /// <summary>
    /// 增加一个活动选项
    /// </summary>
    private GameObject AddActivityObj(int imgID, EventDelegate.Callback click)
    {
        // Shared builder for jump entries: the child's name, its sprite and its button's normal
        // sprite all take the image name from the Img table.
        GameObject obj = NGUITools.AddChild(group, activityPrefab);

        string icon = CsvTable<Img>.GetRow(imgID).Name;
        obj.name = icon;
        obj.GetComponent<UISprite>().spriteName = icon;
        UIButton btn = obj.GetComponent<UIButton>();
        btn.normalSprite = icon;
        EventDelegate.Add(btn.onClick, click);
        return obj;
    }

    public void Add(JumpActivity data)
    {
        // The target UI is looked up when the entry is added, so the click callbacks capture that
        // instance.
        UIBase ui = UIManager.GetUIObject(data.uiEntry);
        GameObject pic;
        if(data.isPopup)
        {
            GameObject uiObj = ui.gameObject;
            pic = AddActivityObj(data.imgID, () =>
            {
                WindowPop.instance.PopIn(uiObj);
            });
        }
        else
        {
            pic = AddActivityObj(data.imgID, () =>
            {
                ui.Show();
            });
        }
        data.pic = pic;
        datas.Add(data);
        // Re-sorts the list and checks scrolling again, so adding a second entry turns auto-roll
        // on.
        wrapContent.SortBasedOnScrollMovement();
        CheckRollEnable();
    }

    public bool IsExists(int imgID)
    {
        // Linear search by image id; returns true when any entry carries that id.
        return datas.Find(one =>
        {
            return imgID == one.imgID;
        }) != null;
    }
}
