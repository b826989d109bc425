/// <summary>
/// 按类型弹出提示（Notify 表）
/// </summary>
public class PopNotity
{
    private static PopNotity m_instance = new PopNotity();
    public static PopNotity instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// type is a Notify row ID; arg fills the message's {0}, and a null arg inserts nothing. A
    /// missing row makes the Msg access throw.
    /// </summary>
    public void Pop(int type, string arg = null)
    {
        string msg = CsvTable<Notify>.GetRow(type).Msg;
        UINotify.Show(string.Format(msg, arg));
    }
}
