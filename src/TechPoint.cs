/*
 * Shows one skill point as a UISprite that switches between a lit, a grey and a highlighted
 * sprite; OnLoad must run before Enable or HighLight, because it fetches the sprite they change.
 */
using UnityEngine;

/// <summary>
/// 技能点
/// </summary>
public class TechPoint : MonoBehaviour
{
    private const string On = "JiNengDian";
    private const string Off = "JiNengDianHui";
    private const string Next = "JiNengDianLiang";

    private UISprite sprite;

    public void OnLoad()
    {
        sprite = GetComponent<UISprite>();
    }

    public void SetVisible(bool value)
    {
        gameObject.SetActive(value);
    }

    public void Enable(bool value)
    {
        sprite.spriteName = value ? On : Off;
    }

    // 下一级会点亮的点
    public void HighLight()
    {
        sprite.spriteName = Next;
    }
}
