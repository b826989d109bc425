/*
 * Makes a group of tabs act as one choice. A clicked UITab shows its content, brightens its sprite
 * and reports its page to TabSelector, which hides the previously selected tab and records the new
 * page.
 */
using System;
using UnityEngine;

[Serializable]
public class UITab
{
    public event Action<int> selected;

    public GameObject tab;
    public GameObject content;

    public int page { get; private set; }

    UISprite tabImg;

    public void Initial(int page)
    {
        this.page = page;
        UIEventListener.Get(tab).onClick += OnTabSelect;
        tabImg = tab.GetComponent<UISprite>();
    }

    void OnTabSelect(GameObject go)
    {
        Select(true);
        if (selected != null)
        {
            selected(page);
        }
    }

    public void Select(bool value)
    {
        Focus(value);
        content.SetActive(value);
    }

    static Color focusColor = Color.white;
    static Color unFocusColor = Color.grey;

    void Focus(bool value)
    {
        tabImg.color = value ? focusColor : unFocusColor;
    }
}

public class TabSelector:MonoBehaviour
{
    public int page { get; private set; }

    public int startTab;
    public UITab[] tabs;

    int lastSelected = -1;
    void Awake()
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].Initial(i);
            tabs[i].selected += SelectedTab;
        }
        int len = tabs.Length;
        // An out-of-range start tab is clamped to the first or last one; for example, 7 with three
        // tabs selects tab 2.
        startTab = Mathf.Clamp(startTab, 0, len - 1);
        tabs[startTab].Select(true);
        lastSelected = startTab;

    }
    void SelectedTab(int page)
    {
        // Clicking the already selected tab leaves it shown.
        if (lastSelected != page)
        {
            tabs[lastSelected].Select(false);
        }
        lastSelected = page;
        this.page = page;
    }
}
