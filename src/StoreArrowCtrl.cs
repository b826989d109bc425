/*
 * Drives the left and right arrows of a store scroll list from a progress bar value. When
 * ArrowManager.StoreItemNum fits within m_CurrentNum (4), both arrows hide and dragging is off;
 * otherwise each arrow shows only when the bar can still move its way. Awake hooks both arrows'
 * clicks, and the clicked object's name picks the direction. A click sets a target one item step
 * away, Update eases the bar toward it, and after snapping Update re-runs DragOnFinished to
 * refresh the arrows.
 */
using System;
using UnityEngine;

//箭头管理者
public class StoreArrowCtrl : MonoBehaviour {
    //商品list
    public UIScrollView UIScroll;
    public UIProgressBar m_UIProgressBar;
    //箭头数组
    public GameObject[] Arrows = new GameObject[2]; //0-->Left  1-->Right

    //箭头位置偏移
    private int m_OffsetIndex = 0;
    //箭头是否移动
    private bool m_IsMove = false;
    //按钮点击后，箭头的目标位置
    private float m_TargetValue;
    //当前显示的item的个数
    private int m_CurrentNum = 4;

    // Use this for initialization
    private void Start()
    {
        //初始化
        m_IsMove = false;
        m_OffsetIndex = 0;

        if (!Arrows[0] || !Arrows[1])
        {
            Debug.Log("Arrow is null");
            return;
        }

        if (!UIScroll)
        {
            Debug.Log("UIScroll is null");
            return;
        }

        UIScroll.onDragFinished = DragOnFinished;
        m_UIProgressBar.value = 0f;
        DragOnFinished();
    }
    //设置箭头
    public void SetAll(bool pValue)
    {
        Arrows[0].SetActive(pValue);
        Arrows[1].SetActive(pValue);
    }
    //设置单个箭头
    public void SetSingle(bool pValue, int pDirect)
    {
        Arrows[pDirect].SetActive(pValue);
    }
    //scroll drag完成后调用
    public void DragOnFinished()
    {
        //如果item的实际长度小于土中设置长度，两个箭头disable
        if (ArrowManager.StoreItemNum <= m_CurrentNum)
        {
            UIScroll.enabled = false;
            SetAll(false);
            return;
        }

        UIScroll.enabled = true;

        // Exact comparisons can match after a click because Update snaps the bar onto the target
        // value.
        if(m_UIProgressBar.value == 0f)
        {
            SetSingle(false, 0);
            SetSingle(true, 1);
        }
        else if(m_UIProgressBar.value == 1f)
        {
            SetSingle(true, 0);
            SetSingle(false, 1);
        }
        else
        {
            SetAll(true);
        }
    }
    //点击事件
    public void ArrowOnClick(string pDirect)
    {
        AudioManager.Instance.PlayAudio(204);

        // One step is one item's share of the scrollable range, so 7 items with 4 visible gives
        // steps of 1/3.
        float offsetOnce = 1f / (ArrowManager.StoreItemNum - m_CurrentNum);

        if (pDirect.Equals("Right")) // 如果是右键1
        {
            m_OffsetIndex = 0;
            // Finds the first step strictly above the current value. At 0.4, indices 0 and 1 pass,
            // so the target is 2/3.
            while (m_UIProgressBar.value >= offsetOnce * m_OffsetIndex)
            {
                m_OffsetIndex++;
            }

            m_TargetValue = offsetOnce * m_OffsetIndex;
        }
        else      // 如果是左键0
        {
            m_OffsetIndex = ArrowManager.StoreItemNum - m_CurrentNum;

            while (true)
            {
                // Scaling by 10000 and truncating compares to four decimals. Counting down from
                // the top index, it stops at the first step strictly below the value, so 0.4
                // yields 1/3.
                if ((int)( m_UIProgressBar.value * 10000f ) > (int)((offsetOnce * m_OffsetIndex) * 10000f))
                {
                    break;
                }
                m_OffsetIndex--;
            }

            m_TargetValue = offsetOnce * m_OffsetIndex;
        }

        m_IsMove = true;
    }

    // 每帧都实时更新，如果被点击，则在Update里面移动
    private void Update()
    {
        if (m_IsMove)
        {
            m_UIProgressBar.value = Mathf.Lerp(m_UIProgressBar.value, m_TargetValue, Time.deltaTime * 10);

            if (Mathf.Abs(m_UIProgressBar.value - m_TargetValue) <= 0.0001f)
            {
                m_UIProgressBar.value = m_TargetValue;
                m_IsMove = false;
                DragOnFinished();
            }
        }
        
    }
	
    private void Awake() {
        UIEventListener.Get (Arrows [0]).onClick += OnClickBtn;
        UIEventListener.Get (Arrows [1]).onClick += OnClickBtn;     //click 事件监听
    }

    private void OnClickBtn(GameObject obj){
        // Any object not named "Right" moves the list left.
        ArrowOnClick (obj.name); //player click btn then call this method  and pass-in obj
    }



}

//ArrowManager
public class ArrowManager {
	
    //user  can access this static field
    public static int StoreItemNum;
}
