/// <summary>
/// 车的等级数据（CarLevelData 表）
/// </summary>
public class CarDataLoader
{
    private static CarDataLoader m_instance = new CarDataLoader();
    public static CarDataLoader instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// Scans every CarLevelData row and keeps the highest Level among rows for carID; it returns 0
    /// when the car has no rows.
    /// </summary>
    public int GetMaxLevel(int carID)
    {
        int max = 0;
        foreach (CarLevelData one in CsvTable<CarLevelData>.GetTable().Values)
        {
            if (one.CarID == carID && one.Level > max)
            {
                max = one.Level;
            }
        }
        return max;
    }

    /// <summary>
    /// Linear scan that returns the first row matching both car and level, or null if there is
    /// none.
    /// </summary>
    public CarLevelData GetCarLevelData(int carID, int level)
    {
        foreach (CarLevelData one in CsvTable<CarLevelData>.GetTable().Values)
        {
            if (one.CarID == carID && one.Level == level)
            {
                return one;
            }
        }
        return null;
    }
}
