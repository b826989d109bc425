/*
 * Loads an announcement from a local XML file and, when online, also from a remote URL. It hands
 * the title, content and font size to the popup layer and decides whether the announcement should
 * pop automatically. Begin always runs LoadOffline first, which sets the local file path and the
 * local id. The download coroutine then compares the remote id against that local id, so it has to
 * run after LoadOffline. Pop shows the announcement only when a refresh is flagged, while
 * DirectPop shows it whenever loading has finished.
 */
using System.Collections;
using UnityEngine;
using Sunny;

/*
 *  公告信息载入类
 * */
public class BulletinLoader : MonoBehaviour
{
    /// <summary>
    /// 当版本没有匹配，请求出现空异常时使用
    /// </summary>
    private const int None = -1;

    /// <summary>
    /// Set by LoadOffline when the local id differs from the saved id, then set again by the
    /// download from whether the remote id differs from the local id; Pop uses it as its gate.
    /// </summary>
    private bool isNeedReflesh;
    private bool isBtnEnable;

    public static BulletinLoader Instance = null;

    /// <summary>
    /// Set true by either load path; DirectPop shows nothing until then.
    /// </summary>
    private bool isLoaded ;

    /// <summary>
    /// Holds the id read from the local file; it stays -1 when that file has no root node or no id,
    /// so any remote id other than -1 counts as new.
    /// </summary>
    private int offlineID = None;
    /// <summary>
    /// Empty until LoadOffline builds the path; SaveToBendi writes nothing while it is empty.
    /// </summary>
    private string gongGaoFile = string.Empty;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 1）是否需要更新内容
    /// 2）请求内容
    /// </summary>
    /// <returns></returns>
    IEnumerator GetNetContent()
    {
        WWW www = new WWW(Config.GongGaoUrl);
        yield return www;
        // check errors
        if (!string.IsNullOrEmpty(www.error))
        {
            // something went wrong!
            ToolLog.LogError(LogUser.All, "加载公告错误: " + www.error);
            yield return null;
        }
        else
        {
            // The bytes are decoded without a byte order mark so the text handed to the XML parser
            // starts at the XML itself.
            string xml = AssetDispose.GetTextWithoutBOM(www.bytes);

            // 解析XML
            if (string.IsNullOrEmpty(xml))
            {
                yield return null;
            }

            // 取到根节点
            System.Xml.XmlNode root = XMLManager.GetRootNode(xml);
            // 有内容
            if (root == null)
            {
                yield return null;
            }
            else
            {
                // 获取服务器线上版本
                int onlineID = XMLManager.GetInt(root, "id", 0);
                // 设置当前是否需要刷新
                isNeedReflesh = (onlineID != offlineID);
                // 如果需要，就刷新
                if (isNeedReflesh)
                {
                    // 分析xml，并刷新信息
                    AnalysisXml(root);

                    // 同步内容至本地
                    SaveToBendi(xml);
                }

                isLoaded = true;
            }
        }
    }

    private void AnalysisXml(System.Xml.XmlNode root)
    {
        // Writes the font size to the bulletin UI directly, then registers the title and content
        // as the Bulletin entry, so a later popup of that type uses them instead of the table
        // text.
        UIManager.GetUI<UIBulletin>().ContentFontSize = XMLManager.GetInt(root, "fontSize", 30);
        PopInfo info = new PopInfo();
        info.title = XMLManager.GetStr(root, "title", string.Empty);
        info.content = XMLManager.GetStr(root, "content", string.Empty);
        InfoPopControl.instance.Load(info, InfoPopType.Bulletin);
    }

    private void LoadOffline()
    {
        // The copy lives in persistent storage, so a downloaded version written by SaveToBendi is
        // what later runs read instead of the packaged one.
        gongGaoFile = Application.persistentDataPath + "/GongGao.xml";
        bool alreadyExists = System.IO.File.Exists(gongGaoFile);

        string xml = string.Empty;
        // On first run the packaged asset is copied out to the persistent path before the file is
        // read below.
        if (!alreadyExists)
        {
            string path = "GongGao/GongGao.xml";
            AssetResout resout= AssetManager.GetFinishLoadAsset(path);
            if(resout!=null)
            {
                xml = resout.GetText();
                System.IO.File.WriteAllText(gongGaoFile, xml);
            }
        }

        xml = System.IO.File.ReadAllText(gongGaoFile,System.Text.Encoding.UTF8);

        System.Xml.XmlNode root = XMLManager.GetRootNode(xml);
        if (root != null)
        {
            // A file without an id yields -1.
            this.offlineID = XMLManager.GetInt(root, "id", None);
            AnalysisXml(root);
        }

        // 更新公告本版号
        LoginSave save = Save.GetLoginData();
        // 如果需要重载
        isNeedReflesh = (offlineID != save.gongGaoVer);
        isLoaded = true;
        // 如果不一样就保存覆盖；
        // 如果一样就不保存
        if (isNeedReflesh)
        {
            save.gongGaoVer = offlineID;
        }
    }

    public void Begin()
    {
        // LoadOffline runs in both branches, so local content is prepared even offline; only the
        // reachable branch also starts the download.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            LoadOffline();
        }
        else
        {
            LoadOffline();
            StartCoroutine(GetNetContent());
        }
    }

    public void Pop()
    {
        // Called after the sign-in reward closes; the announcement pops only when its id changed
        // locally or remotely.
        if (!isNeedReflesh)
        {
            return;
        }

        PopNow();
    }

    private static void PopNow()
    {
        InfoPopControl.instance.Pop(InfoPopType.Bulletin);
    }

    public void DirectPop()
    {
        if (!isLoaded) return;
        PopNow();
    }

    private void SaveToBendi(string xml)
    {
        if (!string.IsNullOrEmpty(gongGaoFile))
        {
            // Overwrites the local copy with the downloaded XML, so the next LoadOffline reads
            // this version and its id.
            System.IO.File.WriteAllText(gongGaoFile, xml, System.Text.Encoding.UTF8);
        }
    }

}

/// <summary>
/// Plain title and content pair, stored by InfoPopControl for each popup type.
/// </summary>
public class PopInfo
{
    public string title;
    public string content;
}
