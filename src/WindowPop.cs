/*
 * Keeps popups in push order. PopIn moves a window to the top, even if it is already stacked, and
 * shows it through UIBase or SetActive. PopOut pops entries until it finds one still active and
 * hides only that one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 弹窗栈：PopIn 显示并压入，PopOut 隐藏最上面一个
/// </summary>
public class WindowPop : MonoBehaviour
{
    public static WindowPop instance;

    private List<GameObject> stack = new List<GameObject>();

    void Awake()
    {
        instance = this;
    }

    public void PopIn(GameObject go)
    {
        stack.Remove(go);
        stack.Add(go);
        UIBase ui = go.GetComponent<UIBase>();
        if (ui != null)
        {
            ui.Show();
        }
        else
        {
            go.SetActive(true);
        }
    }

    public void PopOut()
    {
        // Example: with stack A, B and B already closed elsewhere, PopOut drops B and hides A; an
        // empty stack does nothing.
        while (stack.Count > 0)
        {
            GameObject top = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            // 已经被别处关掉的跳过
            if (top == null || !top.activeSelf)
            {
                continue;
            }
            UIBase ui = top.GetComponent<UIBase>();
            if (ui != null)
            {
                ui.Hide();
            }
            else
            {
                top.SetActive(false);
            }
            return;
        }
    }
}
