/// <summary>
/// 飘字提示：显示一会儿自己消失
/// </summary>
public class UINotify : UIBase
{
    public UILabel label;
    public float duration = 2f;

    private Clock clock = new Clock();

    public static void Show(string msg)
    {
        UINotify ui = UIManager.GetUI<UINotify>();
        ui.label.text = msg;
        // Resetting the clock restarts the display time, so each new message stays up for a full
        // duration.
        ui.clock.Clear();
        ui.Show();
    }

    void Update()
    {
        if (clock.isDone(ref duration))
        {
            Hide();
        }
    }
}
