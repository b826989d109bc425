// NGUI stand-in (small): UIGrid (one row of fixed-size cells) and the game's
// customised UIWrapContent (its active items in child order, itemSize apart), whose list is
// NGUI's BetterList (a public buffer and size).
using System;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;

    private void Start()
    {
        Reposition();
    }

    // 子物体按顺序横排：x = i * cellWidth
    public void Reposition()
    {
        // Always one horizontal row at y = 0 here, with no sorting; NGUI's UIGrid also applies its
        // arrangement, maxPerLine and sorting settings.
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (hideInactive && !child.gameObject.activeSelf)
                continue;
            child.localPosition = new Vector3(index * cellWidth, 0f, 0f);
            index++;
        }
    }
}

public class UIWrapContent : MonoBehaviour
{
    public int itemSize = 100;
    public BetterList<Transform> mChildren = new BetterList<Transform>();

    // 重新收集激活的子物体并排列
    public void SortBasedOnScrollMovement()
    {
        mChildren.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
                mChildren.Add(child);
        }
        Layout();
    }

    // 调用者已隐藏 go：从列表中去掉，其余的补上空位
    public void Remove(GameObject go)
    {
        mChildren.Remove(go.transform);
        Layout();
    }

    // 滚动视图竖着动就竖排（y = -i * itemSize），否则横排（x = i * itemSize）
    private void Layout()
    {
        bool vertical = IsVertical();
        for (int i = 0; i < mChildren.size; i++)
            mChildren[i].localPosition = vertical ? new Vector3(0f, -i * itemSize, 0f) : new Vector3(i * itemSize, 0f, 0f);
    }

    private bool IsVertical()
    {
        UIScrollView scroll = NGUITools.FindInParents<UIScrollView>(gameObject);
        return scroll != null && scroll.movement == UIScrollView.Movement.Vertical;
    }

    private void Start()
    {
        NGUITools.FindInParents<UIPanel>(gameObject).onClipMove += Wrap;
    }

    // 循环：离视野中心超过列表一半长度的子物体移到另一头
    private void Wrap(UIPanel panel)
    {
        float length = itemSize * mChildren.size;
        Vector3 center = new Vector3(panel.clipOffset.x, panel.clipOffset.y, 0f) - transform.localPosition;
        bool vertical = IsVertical();
        for (int i = 0; i < mChildren.size; i++)
        {
            Vector3 pos = mChildren[i].localPosition;
            float d = vertical ? pos.y - center.y : pos.x - center.x;
            float shift = d > length * 0.5f ? -length : (d < -length * 0.5f ? length : 0f);
            if (vertical)
                pos.y += shift;
            else
                pos.x += shift;
            mChildren[i].localPosition = pos;
        }
    }
}

[Serializable]
public class BetterList<T>
{
    public T[] buffer = new T[8];
    public int size = 0;

    public T this[int i]
    {
        // Read only in this stub; NGUI's BetterList indexer can also set an element.
        get { return buffer[i]; }
    }

    public void Add(T item)
    {
        if (size == buffer.Length)
            Array.Resize(ref buffer, size * 2 + 8);
        buffer[size++] = item;
    }

    public void Remove(T item)
    {
        // Returns nothing here; NGUI's BetterList.Remove returns whether the item was found and
        // removed.
        RemoveAt(Array.IndexOf(buffer, item, 0, size));
    }

    public void RemoveAt(int index)
    {
        if (index < 0 || index >= size)
            return;
        size--;
        Array.Copy(buffer, index + 1, buffer, index, size - index);
        buffer[size] = default(T);
    }

    public void Clear()
    {
        Array.Clear(buffer, 0, size);
        size = 0;
    }
}
