/*
 * Base for popups. On load it wires the close button to pop the window, run the optional closed
 * callback, then play a sound. It also offers helpers that spawn the congratulation effect and
 * pause the game view.
 */
using System;
using Telnefen.Core.Asset;
using UnityEngine;

public class UIPopup : UIBase
{
    // 关闭按钮
    public UIButton closeBtn;
    // 设置關閉時候要做的事情
    public Action closed;


    public override void OnLoad()
    {
        base.OnLoad();
        EventDelegate.Add(closeBtn.onClick, () =>
        {
            UIGlobal.PopOut();
            if (closed != null)
            {
                closed();
            }

            AudioManager.Instance.PlayAudio(202);
        });
    }

    protected static void Congratulations()
    {
        const int congratulationID = 2001;
        string path = CsvTable<Effect>.GetRow(congratulationID).AssetPath;

        LoadedAsset asset = AssetManager.LoadRightNow(path, -2);
        asset.CreateGameObject();
        ToolLog.Log(LogUser.MIVIVEX, "显示粒子效果");
    }

    // 界面弹出的时候，如果在游戏内，暂停游戏
    protected virtual void PauseInGame(bool value)
    {
        UIGame game = UIManager.GetUI<UIGame>();
        // Pausing is skipped when the game view is not showing, so popups opened elsewhere leave
        // it alone.
        if (game.InShowing())
        {
            game.Pause(value);
        }
    }
}
