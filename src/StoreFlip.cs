/*
 * Caches the panel's scroll view, a start position with x set to -412, and the grid cell width
 * once. It then flags when the panel clip moves and pulls the scroll back inside its bounds after
 * each drag.
 */
using UnityEngine;

public class StoreFlip : MonoBehaviour
{
    private UIScrollView scroll;
    private SpringPanel sp;
    private bool isScroll;

    // 进缓存
    private bool isCached;
    public bool isFit
    {
        get;
        private set;
    }
    private Vector3 panelStart;
    public UIGrid grid;
    private int itemSize;
    public UIPanel panel;


    // 翻转
    // @param dir 方向
    private void Flip(int dir)
    {
        // Shifts by whole cells: dir -1 with a 200-wide cell aims 200 units left of the current
        // local position.
        Vector3 target = panel.transform.localPosition + dir * Vector3.right * itemSize;
        sp.target = target;
        sp.enabled = true;
    }

    //  OnLoad初始化
    public void OnLoad()
    {
        if (!isCached)
        {
            isCached = true;
            scroll = panel.GetComponent<UIScrollView>();
            panelStart = panel.transform.position;
            panelStart.x = -412;
            itemSize = (int)grid.cellWidth;

            // panel froces update
            panel.onClipMove += p =>
            {
                if (!isScroll)
                {
                    isScroll = true;
                }
            };

            scroll.onDragFinished = () =>
            {
                scroll.RestrictWithinBounds(false);
            };
        }
    }



}
