/*
 * Garage save data. Own adds a car ID at most once and records its unlock each time it is called.
 * Init gives a new save the first car in UICarPurchase.cars, both owned and selected.
 */
using System.Collections.Generic;

/// <summary>
/// 车库存档：拥有的车、选中的车、解锁记录、试驾进度
/// </summary>
public class CarSave : SaveBase
{
    public List<int> owns = new List<int>();
    public int selected;
    public UnlockRecord unlock = new UnlockRecord();
    // 试驾进行到第几辆、比赛失败次数
    public int trialStep;
    public int failTimesInRace;

    public override void Init()
    {
        base.Init();
        // 默认拥有并选中第一辆车
        int first = UICarPurchase.cars[0];
        Own(first);
        selected = first;
    }

    public bool IsOwn(int carId)
    {
        return owns.Contains(carId);
    }

    public void Own(int carId)
    {
        if (!owns.Contains(carId))
        {
            owns.Add(carId);
        }
        unlock.Now(carId);
    }

    /// <summary>
    /// Both values are overwritten together and are never accumulated.
    /// </summary>
    public void RecordTrial(int step, int failTimes)
    {
        trialStep = step;
        failTimesInRace = failTimes;
    }
}
