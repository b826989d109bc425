/*
 * Keeps one title and content pair per popup type and fills the shared bulletin window with it. An
 * entry is either pushed in through the public Load, as the announcement loader does, or built on
 * the first Pop from the MainConfig row whose index is the type's numeric value. A second Pop
 * overload shows any given text without caching it.
 */
using UnityEngine;
using Sunny;
using QAssetBundle;
using System.Collections.Generic;
/*
 *  公告面板的信息控制
 * */
public class InfoPopControl : MonoBehaviour
{
    private UIBulletin bulletin;

    public static InfoPopControl instance = null;

    /// <summary>
    /// Cache keyed by popup type; once an entry is present, every later Pop of that type reuses it.
    /// </summary>
    private Dictionary<InfoPopType, PopInfo> infos;

    void Awake()
    {
        instance = this;
        infos = new Dictionary<InfoPopType, PopInfo>(3);
    }

    /// <summary>
    /// 主配置预读取
    /// </summary>
    /// <param name="config"></param>
    /// <param name="extra"></param>
    /// <returns></returns>
    private PopInfo Load(MainConfig config, string extra)
    {
        // Builds a PopInfo from the row's description as the title and its string value plus extra
        // as the content; literal backslash-n pairs in the table text become real newlines.
        PopInfo info = new PopInfo();
        //标题
        info.title = config.Des;
        //内容+extra
        string content = config.StrValue + extra;
        //替换换行标识
        content = content.Replace("\\n", "\n");
        info.content = content;
        return info;
    }

    public void Load(PopInfo info, InfoPopType type)
    {
        // Replaces an existing entry for the type, so the most recently pushed announcement wins.
        if (infos.ContainsKey(type))
        {
            infos[type] = info;
            return;
        }
        infos.Add(type, info);
    }

    public void Pop(InfoPopType type)
    {
        //注意的是bulletin必须存在，因为启动游戏后，至少会有一次公告的访问，因此必然产生
        if (bulletin == null) bulletin = UIManager.GetUI<UIBulletin>();
        // A type never pushed through Load is built once from the table; About gets the current
        // bundle version appended to its content.
        if (!infos.ContainsKey(type))
        {
            MainConfig c = CsvTable<MainConfig>.GetRow((int)type);
            string extra = string.Empty;
            if (type == InfoPopType.About)
                extra = CurrentBundleVersion.version;
            PopInfo info = Load(c,extra);
            infos.Add(type, info);
        }
        PopInfo i = infos[type];
        bulletin.titleLabel.text = i.title;
        bulletin.contentLabel.text = i.content;
        WindowPop.instance.PopIn(bulletin.gameObject);
        // The collider is resized after the text changes so the drag area matches the new content
        // length.
        bulletin.FixCollider();
    }

    public void Pop(string title, string content)
    {
        // Does nothing while the quit dialog is showing, so this message cannot cover it.
        if (UIManager.GetUI<UIQuitDialog>().InShowing()) return;

        if (bulletin == null) bulletin = UIManager.GetUI<UIBulletin>();
        UIGlobal.PopOut();
        bulletin.titleLabel.text = title;
        bulletin.contentLabel.text = content;
        bulletin.FixCollider();
        WindowPop.instance.PopIn(bulletin.gameObject);
    }

    #region 客服读取
    /// <summary>
    /// 隐蔽
    /// </summary>
    public void HidePurchaseFail()
    {
        // Hides the bulletin window only when it is currently showing.
        if (bulletin == null) bulletin = UIManager.GetUI<UIBulletin>();
        if (bulletin.InShowing())
            bulletin.gameObject.SetActive(false);
    }
    #endregion
}
