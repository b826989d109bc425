/*
 * Loading screen with a random hint line and an animated dot count. OnShow picks a hint and starts
 * the refresh loop through UILoad. RefreshLoading appends the dots and reports whether loading is
 * still on, which OnHide turns off. The EnterScene event hides the screen, first starting race
 * control when a race is set.
 */
using UnityEngine;
using System;

class UILoading : UIBase
{
    const string file = "LoadingHint";

    private bool isLoading = true;

    public UILabel hintLabel;
    private string[] lines;
    int index;
    #region 等待中图片动态
    string[] frames;
    #endregion
    public UILabel uiMsg;

    string m_TitleMsg;
    string m_WaitMsg;
    int m_WaitCount;


    public override void OnLoad()
    {
        base.OnLoad();
        EventManager.RegisterEvent(EventKey.EnterScene, EnterGame);
        TextAsset text = Resources.Load<TextAsset>(file);
        lines = text.text.Split('\n');
        SetRandHint();
        // Keeps the label's initial text as the base for the dots.
        m_TitleMsg = uiMsg.text;
    }

    public bool RefreshLoading(object[] pArgs = null)
    {
        // The count runs 1, 2, 3, 0 and repeats, so 0 to 3 dots follow the saved title.
        m_WaitCount++;
        m_WaitCount %= 4;
        m_WaitMsg = string.Empty;
        for (int i = 0; i < m_WaitCount; i++)
        {
            m_WaitMsg += ".";
        }
        uiMsg.text = m_TitleMsg + m_WaitMsg;
        return isLoading;
    }

    public override void OnShow()
    {
        base.OnShow();
        SetRandHint();
        isLoading = true;
        UILoad.StartRefreshLoading();
        
    }

    void SetRandHint()
    {
        int hintIndex = UnityEngine.Random.Range(0, lines.Length);
        hintLabel.text = lines[hintIndex];
    }

    public override void OnHide()
    {
        base.OnHide();
        isLoading = false;
    }

    void EnterGame(object[] pArgs)
    {
        if (UILevelDetail.isRace)
        {
            UIGameControl.instance.Begin();
        }
        Hide();
    }

    void NextUI(string ui, bool isDirect)
    {
        if (isDirect)
        {
            UIChange.DirectShow(ui, true);
        }
        else
        {
            UIChange.instance.ChangeTo(ui);
        }
    }

}
