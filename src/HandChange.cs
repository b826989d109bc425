/// <summary>
/// 左右手操作方式
/// </summary>
public static class HandChange
{
    public static OperateMode mode = OperateMode.RightHand;
}
