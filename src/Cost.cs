/*
 * Price widget. Show stores the money type and amount, writes the amount into the label, and picks
 * the currency sprite by the type's integer value through UIGlobal.
 */
using UnityEngine;

/// <summary>
/// 价格显示
/// </summary>
public class Cost : MonoBehaviour
{
    public UILabel label;
    public UISprite currency;

    public MoneyType type;
    public int count;

    public void Show(MoneyType type, int count)
    {
        this.type = type;
        this.count = count;
        label.text = count.ToString();
        currency.spriteName = UIGlobal.GetCurrencySpriteName((int)type);
    }
}
