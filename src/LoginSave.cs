/// <summary>
/// Saved login data; each Update call adds one to signDays.
/// </summary>
public class LoginSave : SaveBase
{
    public int gongGaoVer = -1;

    public int signDays;
    public string lastQuit;
    
    public void Update()
    {
        signDays = signDays + 1;
    }
}
