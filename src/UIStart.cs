/*
 * Plays the start screen intro and then starts the game. OnLoad finds the car, girl, logo, spark,
 * smoke and two lights, and folds the earlier tween lengths into the logo and shake delays. OnShow
 * resets everything to its start pose, and Update then walks a state machine: car and girl tween
 * in, the logo scales in with smoke, the camera shakes, then the lights flash and the start button
 * appears. The button sends a first-time player into the intro level and everyone else to the main
 * screen.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class UIStart : UIBase
{
    private const string SM_FIRST_PLAY = "SM_FIRST_PLAY";
    public UIButton btn_Start;
    public float carSrcScale = 0.9f;

    public float carRushIn = 0.5f;
    // 偏移
    public Vector3 carOffset = new Vector2(-15, -50);
    public float carLightCycle = 0.5f;
    public int carFleshTimes = 3;
    public float logoDelay = 0.5f;
    public float logoIn = 0.3f;

    public float shakeDelay = 0.5f;
    public float shakeDuration = 0.5f;
    public float shakePx = 5f;
    public float smokeIn = 0.5f;
    // 所有组件
    private Transform car;
    private Transform girl;
    private UITexture[] lights;
    private Transform trans;
    // 动画状态
    private AnimStatus status;
    private Vector3 carFinialPos;
    private Vector3 girlFinalPos;
    private GameObject logo;
    private ParticleSystem spark;
    private Clock clock;
    private UITexture smoke;

    //封装动画状态
    public enum AnimStatus
    {
        None,
        CarIn,
        LogoIn,
        Shake,
        Start
    }
    //初始化
    public override void OnLoad()
    {
        base.OnLoad();
        trans = transform;
        EventDelegate.Add(btn_Start.onClick, StartGame);
        if (car == null)
        {
            car = trans.FindChild("Car");
        }
        if (girl == null)
        {
            girl = trans.FindChild("Girl");
        }
        var logoRoot = trans.FindChild("Logo");
        spark = logoRoot.GetChild(0).particleSystem;
        logo = logoRoot.gameObject;
        smoke = trans.FindChild("Car/Smoke").GetComponent<UITexture>();
        // 1 darken +　1 lighten
        carFleshTimes *= 2;

        lights = new UITexture[2]
                {
                        car.FindChild("LightL").GetComponent<UITexture>(),
                        car.FindChild("LightR").GetComponent<UITexture>()
                };

        carFinialPos = car.localPosition;
        ShakeCamera.instance.Duration = shakeDuration;
        ShakeCamera.instance.Magnitude = shakePx;
        clock = new Clock();

        // LogoIn begins in the same frame the car tweens start, so these waits include the
        // previous tween. 0.5 + 0.5 gives a 1 second wait before the logo, and 0.5 + 0.3 gives 0.8
        // seconds before the shake.
        logoDelay += carRushIn;
        shakeDelay += logoIn;
    }
    private void OnEnable()
    {
        ResultControl resultInstance = ResultControl.instance;
        // 实例化UI3d
        UI3D ui3dInstance = UI3D.instance;
        // 实例化弹出窗口
        CarSwitch carSwitchInstance = CarSwitch.instance;
        // 赋值给 Loader
        carSwitchInstance.loader = CarDataLoader.instance;
        // 载入功能控制
        FuncLockControl.instance.OnLoad();

        // Sends "FirstEnterStart" each time the screen is enabled while the settings still mark a
        // first play.
        if (Save.GetSettingsData().isFirstPlay)
        {
            // 假设第一次玩，发送统计
            UIseLoader.SendTongJi("FirstEnterStart");
        }
    }
    // 界面显示
    public override void OnShow()
    {
        base.OnShow();
        //初始化动画状态
        status = AnimStatus.CarIn;
        btn_Start.gameObject.SetActive(false);
        logo.SetActive(false);
        //闪烁效果：亮
        foreach (var one in lights)
        {
            one.color = Color.white;
        }
        smoke.color = Color.clear;
        // 位置放上去
        car.localPosition = carFinialPos - carOffset;
        // 大小放上去
        car.localScale = Vector3.one * carSrcScale;
        // 最终位置
        girlFinalPos = girl.localPosition;
        // The girl starts one texture width to the right of where she was placed, so she slides in
        // from the right.
        int girlWidth = girl.GetComponent<UITexture>().width;
        // 开始位置
        girl.localPosition = girlFinalPos + girlWidth * Vector3.right;
        // 设置汽车静止效果开始动画
        status = AnimStatus.CarIn;
    }
    // 游戏开始
    private void StartGame()
    {
        // A first entry starts the intro level and sends the "FengMian" event and a push;
        // otherwise the game changes to the Main screen.
        if (Save.GetGKData().firstEnter)
        {
            BeginCG();

            UIseLoader.SendTongJi("FengMian");
            // 发送push
            Pay.SendPush();
        }
        else
        {
            UIChange.instance.ChangeTo("Main");
        }
    }
    private void BeginCG()
    {
        //进入动画界面：卡车
        UIManager.GetUI<UIChapters>().SelectCGGK();
        // The intro level uses the currently selected car.
        int carID = Save.GetCarData().selected;
        UIReady ready = UIManager.GetUI<UIReady>();
        ready.SetCgCar(carID);
        ready.Game();
    }
    //每一帧 update
    private void Update()
    {
        UpdateStatus();
    }
    //里面管理启动页面动画
    private void UpdateStatus()
    {
        switch (status)
        {
            // Tweens are started once and the state moves on at once, so the following frames do
            // not restart them.
            case AnimStatus.CarIn:
                {
                    //初始化汽车位置，大小，女孩动画的效果--整体隆起效果
                    HOTween.To(car, carRushIn, new TweenParms()
                   .Prop("localScale", Vector3.one)
                   .Ease(EaseType.EaseInCubic));

                    HOTween.To(car, carRushIn, new TweenParms()
                       .Prop("localPosition", carFinialPos)
                       .Ease(EaseType.EaseOutBack));

                    HOTween.To(girl, carRushIn, new TweenParms()
                        .Prop("localPosition", girlFinalPos)
                        .Ease(EaseType.EaseInCubic));

                    //标题和logo的动画
                    status = AnimStatus.LogoIn;
                    break;
                }
            case AnimStatus.LogoIn:
                {
                    //第一个动画是等待起始动画等待汽车动画结束，logo初始大小的设置
                    if (clock.isDone(ref logoDelay))
                    {
                        logo.SetActive(true);
                        // From animates the logo from three times its size down to its current
                        // scale, and the spark plays when it lands. The smoke fades in from the
                        // clear color set in OnShow.
                        HOTween.From(logo.transform, logoIn, new TweenParms()
                            .Prop("localScale", Vector3.one * 3f)
                            .Ease(EaseType.EaseInQuad).
                            OnComplete(() => { spark.Play(true); }));

                        HOTween.To(smoke, smokeIn, "color", Color.white);
                        status = AnimStatus.Shake;
                    }
                    break;
                }
            case AnimStatus.Shake:
                {
                    if (clock.isDone(ref shakeDelay))
                    {
                        ShakeCamera.instance.Shake(trans);
                        status = AnimStatus.Start;
                     }
                    break;
                }
            case AnimStatus.Start:
                {
                    //闪烁效果
                    if (clock.isDone(ref shakeDuration))
                    {
                        status = AnimStatus.None;
                        
                        for(int i = 0; i < lights.Length; ++i)
                        {
                            HOTween.To(lights[i], carLightCycle, new TweenParms()
                                .Prop("color",Color.clear)
                                .Ease(EaseType.EaseInOutQuad)
                                .Loops(carFleshTimes,LoopType.Yoyo));
                        }
                        
                        // The start button appears only after the intro, since OnShow hid it.
                        btn_Start.gameObject.SetActive(true);
                    }
                    break;
                }
        }
    }

    // 粒子效果
    private static void SetParticleRenderQ(ParticleSystem system, int value)
    {
        // Reading renderer.material gives this renderer its own material instance, so the queue
        // change does not reach others sharing that material.
        system.renderer.material.renderQueue = value;
    }
}
