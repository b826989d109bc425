/// <summary>
/// 存档块的基类：只保存公有字段
/// </summary>
public class SaveBase
{
    // 新建存档块时调用，字段初始值之外的准备放在子类里
    public virtual void Init()
    {
    }
}
