/// <summary>
/// 存档标记：有改动时，离开界面再保存
/// </summary>
public static class SaveCheck
{
    /// <summary>
    /// Changed sets this and OnLeaveUI clears it before saving, so several changes between two UI
    /// leaves cause a single write.
    /// </summary>
    private static bool isChanged;

    public static void Changed()
    {
        isChanged = true;
    }

    public static void OnLeaveUI()
    {
        if (isChanged)
        {
            isChanged = false;
            Save.SaveData();
        }
    }
}
