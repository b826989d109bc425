// Stand-in for the 3D hall (cars and girls on show, cameras, the robot), the tutorial, the function
// locks, achievements, missions, the car purchase/upgrade screens and the top bar: the parts of the game
// these UI scripts only ask a flag or a count of, or open and leave.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI3D
{
    public static UI3D instance = new UI3D();

    public void Change(HallType type)
    {
        Debug.Log("3d hall " + type);
    }

    public void Preload(HallType type)
    {
        Debug.Log("3d preload " + type);
    }

    // 左右两侧的展台（这里没有 3D 场景）
    public void GetOutsides(out Transform left, out Transform right)
    {
        left = null;
        right = null;
    }
}

public class Camera3DSwitch
{
    public static Camera3DSwitch instance = new Camera3DSwitch();

    public void ForUI()
    {
        Debug.Log("3d camera for ui");
    }
}

public class RobotZoom
{
    public static RobotZoom instance = new RobotZoom();

    public void InMain()
    {
        Debug.Log("robot in main");
    }
}

// 展示的车：切换时通知车的ID
public class CarSwitch
{
    public static CarSwitch instance = new CarSwitch();

    public CarDataLoader loader;
    public Transform sideL;
    public Transform SideR;
    public int curCarIndex;

    public event Action<int> to;

    private List<int> cars;

    public void SetCars(List<int> cars)
    {
        this.cars = cars;
    }

    public void Show(int index)
    {
        curCarIndex = (index + cars.Count) % cars.Count;
        if (to != null)
        {
            to(cars[curCarIndex]);
        }
    }

    public void Stop()
    {
        Debug.Log("car switch stop");
    }
}

// 主界面上切换车的左右按钮
public class SwitcherLayout : MonoBehaviour
{
    public UIButton left;
    public UIButton right;

    private CarSwitch switcher;

    public void Set(CarSwitch switcher)
    {
        if (this.switcher == null)
        {
            EventDelegate.Add(left.onClick, delegate() { this.switcher.Show(this.switcher.curCarIndex - 1); });
            EventDelegate.Add(right.onClick, delegate() { this.switcher.Show(this.switcher.curCarIndex + 1); });
        }
        this.switcher = switcher;
    }
}

public class ShakeCamera : MonoBehaviour
{
    private static ShakeCamera m_instance;
    public static ShakeCamera instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("ShakeCamera").AddComponent<ShakeCamera>();
            }
            return m_instance;
        }
    }

    public float Duration { get; set; }
    public float Magnitude { get; set; }

    private Transform target;
    private Vector3 origin;
    private float left;

    public void Shake(Transform target)
    {
        this.target = target;
        origin = target.localPosition;
        left = Duration;
    }

    void Update()
    {
        if (target == null)
        {
            return;
        }
        left -= Time.deltaTime;
        if (left <= 0f)
        {
            target.localPosition = origin;
            target = null;
            return;
        }
        target.localPosition = origin + new Vector3(UnityEngine.Random.Range(-Magnitude, Magnitude), UnityEngine.Random.Range(-Magnitude, Magnitude), 0f);
    }
}

// 新手引导：这里没有引导步骤
public class Tutorial
{
    public static Tutorial instance = new Tutorial();

    public bool Enter(UIBase ui)
    {
        return false;
    }
}

// 功能锁：都已解锁
public class FuncLockControl
{
    public static FuncLockControl instance = new FuncLockControl();

    public void OnLoad()
    {
        Debug.Log("function locks loaded");
    }

    public bool IsUnlocked(FuncLockType type)
    {
        return true;
    }
}

// 成就：这里没有完成的成就
public static class AchDispose
{
    public static int GetFinishAchCount()
    {
        return 0;
    }

    public static int GetRewardAchCount()
    {
        return 0;
    }

    public static void RefreshAchDict()
    {
        Debug.Log("achievements refreshed");
    }
}

// 任务：这里没有完成的任务
public static class MissionDispose
{
    public static int GetFinishMissionCount()
    {
        return 0;
    }

    public static void RefreshAllMission()
    {
        Debug.Log("missions refreshed");
    }
}

public class AchUIMgr : UIBase
{
    public void Back()
    {
        Hide();
    }
}

public class MissionUIMgr : UIBase
{
    public void Back()
    {
        Hide();
    }
}

// 顶栏：金币、钻石和返回主界面
public class UITop : UIBase
{
    public UILabel coinLabel;
    public UILabel diamondLabel;
    public GameObject back;

    public void EnterMain(bool value)
    {
        Show();
        back.SetActive(!value);
    }

    void Update()
    {
        PackData pack = Save.GetPackData();
        coinLabel.text = pack.CoinCount.ToString();
        diamondLabel.text = pack.DiamondCount.ToString();
    }

    // 也离开比赛结算
    public void Back()
    {
        UIChange.instance.JumpTo("Main");
    }
}

public class UICarPurchase : UIBase
{
    public static List<int> cars = new List<int>(CsvTable<Car>.GetTable().Keys);
    public static int lastChoice;
}

public class UICarUpgrade : UIBase
{
    public void SaveSelectCar(int car)
    {
        Save.GetCarData().selected = car;
    }
}

// 女孩给的加成
public class GirlDispose
{
    public static GirlDispose Instance = new GirlDispose();

    public GirlAtbs girlAtbs = new GirlAtbs();
}

public class GirlAtbs
{
    // 选中女孩当前等级的金币加成（百分比）
    public float CoinAdd
    {
        get
        {
            GirlSave save = Save.GetGirlData();
            OwnGirl own = save.FindOwn(save.selected);
            if (own == null)
            {
                return 0f;
            }
            foreach (GirlLevel one in CsvTable<GirlLevel>.GetTable().Values)
            {
                if (one.GirlID == own.id && one.Level == own.lv)
                {
                    return one.CoinAdd;
                }
            }
            return 0f;
        }
    }
}
