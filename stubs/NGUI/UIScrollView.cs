// NGUI stand-in (small): scrolling. UIPanel is a clipped view clipSize wide and high, centred on
// clipOffset in its own space; Move(d) moves the panel by d and clipOffset by -d, so the view
// stays put on screen while the content slides through it. SpringPanel eases the panel to a
// target. UIProgressBar is the store's scroll bar (0..1, onChange on every change).
// UIScrollView drags the UIPanel on the same object along one axis. Its content is the
// rectangles of the active widgets and grid cells under the panel (centred on their
// positions). Scroll amount: 0 = the content's start (left / top) in view, 1 = its end.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }

    public delegate void OnDragFinished();
    public Movement movement = Movement.Horizontal;
    public OnDragFinished onDragFinished;
    public UIProgressBar horizontalScrollBar;
    public bool restrictWithinPanel = true;

    private bool mIgnoreBar;
    private float mMinX, mMinY, mMaxX, mMaxY, mView, mStart, mScrollable;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    private void Start()
    {
        if (horizontalScrollBar != null)
            EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
        UpdateScrollbars();
    }

    public void MoveRelative(Vector3 relative)
    {
        if (!enabled)
            return;
        panel.Move(movement == Movement.Horizontal ? new Vector3(relative.x, 0f, 0f) : new Vector3(0f, relative.y, 0f));
        UpdateScrollbars();
    }

    // 松手即拖动结束，超出内容时先弹回
    public void Press(bool pressed)
    {
        if (!enabled || pressed)
            return;
        if (restrictWithinPanel)
            RestrictWithinBounds(false);
        if (onDragFinished != null)
            onDragFinished();
    }

    // 视野超出内容时拉回（instant 立即，否则用 SpringPanel 弹回）；有移动时返回 true
    public bool RestrictWithinBounds(bool instant)
    {
        if (!Measure())
            return false;
        float d = Math.Max(mStart, Math.Min(mView, mStart + Math.Max(mScrollable, 0f))) - mView;
        if (Math.Abs(d) < 0.001f)
            return false;
        if (instant)
            panel.Move(PanelShift(d));
        else
            SpringPanel.Begin(gameObject, transform.localPosition + PanelShift(d), 13f);
        UpdateScrollbars();
        return true;
    }

    // 滚动条跟随面板位置
    internal void UpdateScrollbars()
    {
        if (horizontalScrollBar == null || !Measure())
            return;
        mIgnoreBar = true;
        horizontalScrollBar.value = mScrollable > 0f ? (mView - mStart) / mScrollable : 0f;
        mIgnoreBar = false;
    }

    // 面板跟随滚动条：视野起点 = 内容起点 + value * (内容 - 视野)
    private void OnScrollBar()
    {
        if (!mIgnoreBar && Measure() && mScrollable > 0f)
            panel.Move(PanelShift(mStart + horizontalScrollBar.value * mScrollable - mView));
    }

    // 视野沿滚动方向（向右 / 向下）前进 d 时面板的位移
    private Vector3 PanelShift(float d)
    {
        return movement == Movement.Horizontal ? new Vector3(-d, 0f, 0f) : new Vector3(0f, d, 0f);
    }

    // 沿滚动方向量出视野起点、内容起点和可滚动的长度（内容 - 视野）；没有内容时返回 false
    private bool Measure()
    {
        UIPanel p = panel;
        mMinX = mMinY = float.MaxValue;
        mMaxX = mMaxY = float.MinValue;
        AddChildren(p.transform, Vector3.zero);
        bool horizontal = movement == Movement.Horizontal;
        mView = horizontal ? p.clipOffset.x - p.clipSize.x * 0.5f : -(p.clipOffset.y + p.clipSize.y * 0.5f);
        mStart = horizontal ? mMinX : -mMaxY;
        mScrollable = horizontal ? mMaxX - mMinX - p.clipSize.x : mMaxY - mMinY - p.clipSize.y;
        return mMinX <= mMaxX;
    }

    private void AddChildren(Transform parent, Vector3 origin)
    {
        UIGrid grid = parent.GetComponent<UIGrid>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;
            Vector3 pos = origin + child.localPosition;
            UIWidget widget = child.GetComponent<UIWidget>();
            if (widget != null && widget.enabled)
                AddRect(pos, widget.width, widget.height);
            if (grid != null)
                AddRect(pos, grid.cellWidth, grid.cellHeight);
            AddChildren(child, pos);
        }
    }

    private void AddRect(Vector3 center, float w, float h)
    {
        mMinX = Math.Min(mMinX, center.x - w * 0.5f);
        mMaxX = Math.Max(mMaxX, center.x + w * 0.5f);
        mMinY = Math.Min(mMinY, center.y - h * 0.5f);
        mMaxY = Math.Max(mMaxY, center.y + h * 0.5f);
    }
}

public class UIPanel : MonoBehaviour
{
    public delegate void OnClippingMoved(UIPanel panel);
    public OnClippingMoved onClipMove;
    public Vector2 clipSize = new Vector2(400f, 400f);

    [field: SerializeField] public Vector2 clipOffset { get; set; }

    // 滚动：面板移动 delta，裁剪偏移反向移动同样多
    public void Move(Vector3 delta)
    {
        transform.localPosition = transform.localPosition + delta;
        clipOffset = new Vector2(clipOffset.x - delta.x, clipOffset.y - delta.y);
        if (onClipMove != null)
            onClipMove(this);
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();
    public OnFinished onFinished;
    public Vector3 target;
    public float strength = 10f;

    private void Update()
    {
        Vector3 before = transform.localPosition;
        // 指数逼近：每帧走完剩余距离的 1 - e^(-strength * dt)；差不到半个单位时到位
        Vector3 after = before + (target - before) * (1f - (float)Math.Exp(-strength * RealTime.deltaTime));
        Vector3 left = target - after;
        bool done = left.x * left.x + left.y * left.y + left.z * left.z < 0.25f;
        GetComponent<UIPanel>().Move((done ? target : after) - before);
        UIScrollView scroll = GetComponent<UIScrollView>();
        if (scroll != null)
            scroll.UpdateScrollbars();
        if (done)
        {
            enabled = false;
            if (onFinished != null)
                onFinished();
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
            sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}

public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private float mValue;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Math.Max(0f, Math.Min(1f, value));
            if (v == mValue)
                return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}
