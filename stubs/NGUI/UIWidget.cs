// NGUI stand-in (small): the widgets (UIWidget, UISprite, UILabel, UITexture), UIAtlas and
// UIInput. No renderer: a widget is its colour, size, sprite name or text; the host prints them.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

public class UIWidget : MonoBehaviour
{
    // 属性的字段要随 Instantiate 复制（Unity 只复制 public 或 [SerializeField] 字段）
    [field: SerializeField] public Color color { get; set; } = Color.white;
    [field: SerializeField] public int width { get; set; } = 100;
    [field: SerializeField] public int height { get; set; } = 100;

    // 美术是空白占位图：像素尺寸就是占位图的 100x100
    public virtual void MakePixelPerfect()
    {
        // Fixed 100x100 in this stub. NGUI's UISprite and UITexture take the pixel size of their
        // image instead.
        width = 100;
        height = 100;
    }

    // 没有碰撞体，无需调整
    public void ResizeCollider()
    {
    }
}

public class UISprite : UIWidget
{
    [field: SerializeField] public UIAtlas atlas { get; set; }
    [field: SerializeField] public string spriteName { get; set; }
}

public class UILabel : UIWidget
{
    [SerializeField] private string mText = "";

    [field: SerializeField] public int fontSize { get; set; } = 20;

    public string text
    {
        get { return mText; }
        set { mText = value == null ? "" : value; }
    }
}

public class UITexture : UIWidget
{
}

// 输入框：内容显示在 label 上，为空时显示 defaultText；宿主的 type 命令设置 value
public class UIInput : MonoBehaviour
{
    public UILabel label;
    public string savedAs;

    [SerializeField] private string mValue = "";
    [SerializeField] private string mDefaultText;

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value == null ? "" : value;
            UpdateLabel();
        }
    }

    public string defaultText
    {
        set
        {
            mDefaultText = value;
            UpdateLabel();
        }
    }

    public void SaveValue()
    {
        if (!string.IsNullOrEmpty(savedAs))
            PlayerPrefs.SetString(savedAs, mValue);
    }

    private void UpdateLabel()
    {
        if (label != null)
            label.text = mValue.Length == 0 ? mDefaultText : mValue;
    }
}
