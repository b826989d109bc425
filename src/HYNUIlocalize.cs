/*
 * Shows the localized entry for key on this object's widget. The entry is fetched in Start and
 * again on each "OnLocalize" message, which is sent when the language changes. Labels get it as
 * text and sprites as their sprite name.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[AddComponentMenu("NGUI/HYNUI/Localize")]
class HYNUIlocalize : MonoBehaviour
{
    public int key;
    bool mStarted;

    public string value
    {
        set
        {
            // Null or empty values, such as Get returns before any table loads, leave the widget
            // as it is.
            if (!string.IsNullOrEmpty(value))
            {
                UIWidget widget = GetComponent<UIWidget>();

                UILabel lbl = widget as UILabel;
                UISprite sp = widget as UISprite;

                if (lbl != null)
                {
                    UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);
                    if (input != null && input.label == lbl) input.defaultText = value;
                    else lbl.text = value;
                }
                else if (sp != null)
                {
                    sp.spriteName = value;
                    sp.MakePixelPerfect();
                }
            }
        }
    }

    void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    void OnLocalize() 
    {
        value = MIVIVEXLocalization.Get(key);
    }
}
