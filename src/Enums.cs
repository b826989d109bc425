// 游戏里共用的枚举

// 道具类型（Prop.Type、StoreItem.CosumType 的取值）
public enum PropType
{
    Common = 1,
    Girl = 2,
    Car = 3,
    Pack = 4,
    /// <summary>
    /// ResultControl.Settle credits Coin and Diamond prop rewards to the balances and stores every
    /// other type as a counted prop.
    /// </summary>
    Coin = 6,
    Diamond = 7
}

// 货币类型（StoreItem.CostType、Girl.CostType 的取值）
public enum MoneyType
{
    /// <summary>
    /// PackData.Cost and Earn handle only Coin and Diamond, so RMB changes no balance there.
    /// </summary>
    Coin = 0,
    Diamond = 1,
    RMB = 2
}

// 信息弹窗：值就是 MainConfig 的行号
public enum InfoPopType
{
    Help = 41,
    About = 42,
    VIPInstruction = 43,
    AiPaiContent = 44,
    VIPPopupContent = 45,
    Bulletin = 46
}

public enum LogUser
{
    All,
    MIVIVEX
}

public enum EventKey
{
    /// <summary>
    /// These are the keys under which EventManager stores its callbacks.
    /// </summary>
    EnterScene,
    RefleshCoin,
    RefleshDiamond
}

public enum HallType
{
    Warehouse
}

public enum ChannelType
{
    Normal,
    AiPai
}

public enum FuncLockType
{
    CarPurchase
}

public enum OperateMode
{
    /// <summary>
    /// Explicit values keep the mapping fixed even if members are reordered.
    /// </summary>
    LeftHand = 0,
    RightHand = 1
}

// 关卡类型
public enum GKType
{
    story,
    speed,
    elude,
    gather
}
