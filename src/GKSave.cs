/// <summary>
/// 关卡存档
/// </summary>
public class GKSave : SaveBase
{
    // 第一场比赛（开场动画赛）结算之前为真
    public bool firstEnter = true;
}
