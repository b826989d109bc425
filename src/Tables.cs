// 表格的行（Resources/Csv/<类名>.csv，第一行是成员名）

public class MainConfig
{
    public int ID;
    public string Des;
    public string StrValue;
}

// 多语言表：反射读取，除 ID 外每个属性是一种语言
public class MulLanguage
{
    /// <summary>
    /// Properties rather than fields, matching the reflection read described above; ID is the text
    /// key.
    /// </summary>
    public int ID { get; set; }
    public string Chinese { get; set; }
    public string English { get; set; }
}

public class Img
{
    public int ID;
    public string Name;
    public string Altas;
    public float BagScale;
}

public class BillingCode
{
    public int ID;
    public string CODE;
}

public class StoreItem
{
    public int ID;
    public string Name;
    /// <summary>
    /// UIStore.Deliver casts this to PropType to choose how a purchase is delivered.
    /// </summary>
    public int CosumType;
    /// <summary>
    /// A pack ID for packs; for cars and girls, a Prop row whose Value is the car or girl ID;
    /// otherwise the prop that PackData receives Count times.
    /// </summary>
    public int ContentID;
    public int Count;
    /// <summary>
    /// Cast to MoneyType by UIStore and also used directly as an index into UIGlobal's three
    /// currency sprites, so it must be 0 to 2.
    /// </summary>
    public int CostType;
    public int Cost;
    /// <summary>
    /// Passed to Bill.Begin together with CostType and Cost.
    /// </summary>
    public int BillID;
    public int ImgID;
    /// <summary>
    /// When true the item is bought once: after purchase its ID is recorded in the store save and
    /// its row is removed, and CheckPresent hides it from then on.
    /// </summary>
    public bool IsNonCosum;
    public bool IsShowInStore;
}

public class Prop
{
    public int ID;
    public string Name;
    public int Type;
    public int ImgID;
    /// <summary>
    /// For car and girl props this string is the car or girl ID, which UIStore parses with
    /// int.Parse.
    /// </summary>
    public string Value;
}

// 礼包内容：PackID 的礼包里有 PropCount 个 PropID
public class PackContent
{
    public int ID;
    public int PackID;
    public int PropID;
    public int PropCount;
}

// 客服礼包码
public class GiftCode
{
    public int ID;
    public string Code;
    public int PackID;
}

public class SignReward
{
    public int ID;
    public int PropID;
    public int Count;
    public int ImgID;
    public bool IsVipEnable;
    public float Scale;
}

public class Vip
{
    public int ID;
    public int VipLevel;
    public float VipCost;
    public float VipBonusTimes;
}

public class Car
{
    public int ID;
    // 解锁条件，空表示不需要解锁
    public string Unlock;
}

public class CarLevelData
{
    public int ID;
    public int CarID;
    public int Level;
    public float maxSpeed;
    public float acc;
    public float cornerSpeed;
}

public class TrialCar
{
    public int ID;
    public int PropCarID;
    public int BuffPropID;
    public int BuffPropCount;
    public int UseLevel;
    public int TriggerTimes;
    public string TrialTitle;
    public string TrialIntro;
    public int StoreID;
    public string SaleTitle;
    public string SaleIntro;
}

public class Girl
{
    public int ID;
    public string Name;
    public int SE;
    public int CostType;
    public int Cost;
    public int InStoreID;
    public int BillID;
    // 解锁条件，空表示不需要解锁
    public string Unlock;
}

// 女孩每一级：升到下一级的花费，三个属性（格式ID和两个值），金币加成
public class GirlLevel
{
    public int ID;
    public int GirlID;
    public int Level;
    public int CostType;
    public int Cost;
    public int P1;
    public float P1V1;
    public float P1V2;
    public int P2;
    public float P2V1;
    public float P2V2;
    public int P3;
    public float P3V1;
    public float P3V2;
    public float CoinAdd;
}

public class GirlPropertyFormat
{
    public int ID;
    public string Detail;
}

// 以人民币价格为ID
public class GirlBill
{
    public int ID;
    public int BillID;
}

public class Statistics
{
    public int ID;
    public string EventKey;
}

// 提示信息（PopNotity 的类型）
public class Notify
{
    public int ID;
    public string Msg;
}

// 关卡：类型、基础金币、收集金币、宝箱（宝箱道具ID，逗号分隔）
public class GK
{
    public int ID;
    public GKType Type;
    public int CoinBase;
    public int CoinGather;
    public string Chests;
}

// 宝箱里的东西
public class Chest
{
    public int ID;
    public int PropID;
    public int PropCount;
}
