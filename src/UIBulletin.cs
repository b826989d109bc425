/*
 * Shared title and content window used by InfoPopControl. Each time it is enabled, its scroll
 * panel returns to the position recorded at load, so new text starts at the top.
 */
using System.Xml;
using UnityEngine;

/*
 * 公告界面控制
 * */
public class UIBulletin : UIPopup
{
    public UILabel titleLabel;
    public UILabel contentLabel;
    public UIPanel panel;

    private Vector3 srcPos;

    public override void OnLoad()
    {
        base.OnLoad();
        srcPos = panel.transform.localPosition;
    }

    void OnEnable()
    {
        panel.clipOffset = Vector2.zero;
        panel.transform.localPosition = srcPos;
    }

    public void Replace(XmlNode root)
    {
        titleLabel.text = XMLManager.GetStr(root, "title", string.Empty);
        // A missing fontSize reads as 30.
        int size = XMLManager.GetInt(root, "fontSize", 30);
        contentLabel.fontSize = size;
        contentLabel.text = XMLManager.GetStr(root, "content", string.Empty);       
    }

    public int ContentFontSize
    {
        set
        {
            // Write-only; a zero or negative size falls back to 25.
            if (value <= 0) value = 25;
            contentLabel.fontSize = value;
        }
    }

    public void FixCollider()
    {
        // Called after the text changes so the label's collider covers the new text.
        contentLabel.ResizeCollider();
    }
}
