// Stand-in for the race itself (the 3D race scene, its HUD and the level system) that these UI scripts
// only start, pause or ask a flag of. The HUD's Win and Lose buttons end the race and hand
// ResultControl a RewardInfo built from the level's row of the GK table.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 比赛中的界面：暂停，赢或输结束比赛
public class UIGame : UIBase
{
    public UILabel levelLabel;

    public override void OnShow()
    {
        base.OnShow();
        // 比赛中没有顶栏
        UIManager.GetUI<UITop>().Hide();
        levelLabel.text = "第" + RaceLevel.instance.id + "关 车" + RaceLevel.instance.car;
    }

    public void Pause(bool value)
    {
        Time.timeScale = value ? 0f : 1f;
    }

    public void Win()
    {
        End(true);
    }

    public void Lose()
    {
        End(false);
    }

    private void End(bool win)
    {
        Hide();
        UILevelDetail.isRace = false;
        ResultControl.instance.Settle(win, RaceLevel.instance.Reward(win));
    }
}

public class UIGameControl
{
    public static UIGameControl instance = new UIGameControl();

    public void Begin()
    {
        Time.timeScale = 1f;
        UIManager.GetUI<UIGame>().Show();
    }
}

public class UILevelDetail
{
    // 载入完成后是否开始比赛
    public static bool isRace;
}

public static class SceneManager
{
    // 离开界面场景
    public static void LevelScene()
    {
        UIChange.instance.Leave();
    }

    // 进入比赛场景，载入要 1 秒
    public static void EnterScene(int id)
    {
        RaceLevel.instance.id = id;
        // 新的一场比赛，失败重新计数
        CarTrialControl.instance.ClearFailLevel();
        UIChange.instance.StartCoroutine(Enter());
    }

    private static IEnumerator Enter()
    {
        yield return new WaitForSeconds(1f);
        EventManager.TriggerEvent(EventKey.EnterScene);
    }
}

// 当前关卡和用的车
public class RaceLevel
{
    public static RaceLevel instance = new RaceLevel();

    public int id = 1;
    public int car;

    public RewardInfo Reward(bool win)
    {
        GK gk = CsvTable<GK>.GetRow(id);
        RewardInfo info = new RewardInfo();
        info.CoinGather = gk.CoinGather;
        info.result = win ? "第1名" : "未完成比赛";
        if (!win)
        {
            return info;
        }
        info.CoinBase = gk.CoinBase;
        info.RewardLevel = 2;
        string[] chests = gk.Chests.Split(',');
        for (int i = 0; i < chests.Length && chests[i].Length > 0; i++)
        {
            Chest chest = CsvTable<Chest>.GetRow(int.Parse(chests[i]));
            RewardProp prop = new RewardProp();
            prop.Id = chest.ID;
            PropInfo inside = new PropInfo();
            inside.PropId = chest.PropID;
            inside.PropCount = chest.PropCount;
            prop.PropList.Add(inside);
            info.PropList.Add(prop);
        }
        return info;
    }
}

public class GKObject
{
    public GKType gkType;
}

public static class GKManager
{
    public static bool isRevived;

    public static GKObject GetGKObject(int levelID)
    {
        GKObject gk = new GKObject();
        gk.gkType = CsvTable<GK>.GetRow(levelID).Type;
        return gk;
    }

    // 复活了就继续比赛
    public static void SetRevive(bool value)
    {
        isRevived = value;
        if (value)
        {
            UIGameControl.instance.Begin();
        }
    }
}

// 关卡选择
public class UIChapters : UIBase
{
    // 开场动画赛
    private const int CGLevel = 1;

    public UILabel levelLabel;

    public bool IsCurStory
    {
        get { return CsvTable<GK>.GetRow(RaceLevel.instance.id).Type == GKType.story; }
    }

    public override void OnShow()
    {
        base.OnShow();
        RefleshBestGrade();
    }

    public void SelectCGGK()
    {
        RaceLevel.instance.id = CGLevel;
    }

    public GKType SelectNextLevel()
    {
        if (CsvTable<GK>.GetRow(RaceLevel.instance.id + 1) != null)
        {
            RaceLevel.instance.id++;
        }
        return CsvTable<GK>.GetRow(RaceLevel.instance.id).Type;
    }

    public void RefleshBestGrade()
    {
        levelLabel.text = "第" + RaceLevel.instance.id + "关";
    }

    public void Next()
    {
        SelectNextLevel();
        RefleshBestGrade();
    }

    public void Go()
    {
        UIChange.instance.ChangeTo("Ready");
    }

    public void Back()
    {
        UIChange.instance.ChangeTo("Main");
    }
}

// 赛前准备
public class UIReady : UIBase
{
    public UILabel carLabel;

    public override void OnShow()
    {
        base.OnShow();
        UIManager.GetUI<UITop>().EnterMain(false);
        RaceLevel.instance.car = Save.GetCarData().selected;
        carLabel.text = "车" + RaceLevel.instance.car;
    }

    public void Game()
    {
        UILevelDetail.isRace = true;
        UIManager.GetUI<UILoading>().Show();
        SceneManager.LevelScene();
        SceneManager.EnterScene(RaceLevel.instance.id);
    }

    public void SetCgCar(int carID)
    {
        RaceLevel.instance.car = carID;
    }

    public void UseCar(int carID, bool flag, int lv)
    {
        RaceLevel.instance.car = carID;
        UILevelDetail.isRace = true;
    }

    public void Back()
    {
        UIChange.instance.ChangeTo("Chapters");
    }
}
