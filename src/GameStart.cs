/*
 * Builds the game's starting state. Awake creates the UI Root and hands it to UIManager, attaches
 * the manager components to this object, loads the language, starts the bulletin loading and
 * switches to the "Start" UI. OnApplicationQuit writes the save.
 */
using UnityEngine;

/// <summary>
/// 启动：建立 UI Root 和场景里的单例，载入语言和公告，显示开始界面
/// </summary>
public class GameStart : MonoBehaviour
{
    void Awake()
    {
        GameObject root = new GameObject("UI Root");
        root.AddComponent<UIRoot>();
        UIManager.root = root.transform;

        // These components are added before the calls below that go through
        // BulletinLoader.Instance and UIChange.instance.
        gameObject.AddComponent<WindowPop>();
        gameObject.AddComponent<InfoPopControl>();
        gameObject.AddComponent<BulletinLoader>();
        gameObject.AddComponent<UIChange>();
        gameObject.AddComponent<MPControl>();
        gameObject.AddComponent<SlipEffect>();
        gameObject.AddComponent<ResultControl>();

        MIVIVEXLocalization.LoadUsingLan(null);
        BulletinLoader.Instance.Begin();
        UIChange.instance.ChangeTo("Start");
    }

    void OnApplicationQuit()
    {
        Save.SaveData();
    }
}
