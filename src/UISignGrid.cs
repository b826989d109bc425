/*
 * Fills one reward cell from its Img, Description and Ok children; Geted needs Load to have run
 * first, since Load finds Ok.
 */
using UnityEngine;

/// <summary>
/// 用于登录、充值成就的奖励显示
/// </summary>
public class UISignGrid : MonoBehaviour
{
    GameObject ok;
    public int id;
    public void Load(string imgName, string description, bool isGet,float scale)
    {
        Transform local = transform;
        UISprite img = UIGlobal.GetChildWidget<UISprite>(local, "Img");
        UILabel des = UIGlobal.GetChildWidget<UILabel>(local, "Description");
        ok = transform.FindChild("Ok").gameObject;

        img.spriteName = imgName;
        img.MakePixelPerfect();
        // Scales the sprite's native size; for example, 64 pixels at scale 0.5 becomes 32.
        img.width =(int) (img.width * scale);
        img.height =(int) (img.height * scale);
        des.text = description;
        ok.SetActive(isGet);
    }

    public void Geted()
    {
        ok.SetActive(true);
    }
}
