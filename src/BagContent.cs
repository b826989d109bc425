/*
 * Fills one bag slot widget with a sprite, an optional atlas, a caption and a scaled size. It
 * caches its own sprite and its first child's label on the first Set call.
 */
using UnityEngine;

public class BagContent : MonoBehaviour
{
    // 背包图片控制
    [HideInInspector]
    public UISprite img;
    // 背包文字描述
    [HideInInspector]
    public UILabel description;

    private bool isCached;

    // 设置描述
    public void Set(PropType prop, UIAtlas atlas, Img imgData, string name, int count)
    {
        Set(prop, atlas, imgData, name, count.ToString());
    }

    public void Set(PropType prop, UIAtlas atlas, Img imgData, string name, string countStr)
    {
        if (!isCached)
        {
            isCached = true;
            Transform me = transform;
            img = me.GetComponent<UISprite>();
            description = me.GetChild(0).GetComponent<UILabel>();
        }

        string title = string.Empty;

        // 看来具体的物品有道具、车还有女孩三种，后端表格设置
        switch (prop)
        {
            case PropType.Common:
            case PropType.Girl:
            case PropType.Car:
                {
                    // Only these three types get a name prefix. Name "Gem" with count "3" gives
                    // "Gemx3", an empty name gives "x3", and any other type shows just "3".
                    if (string.IsNullOrEmpty(name))
                    {
                        title = "x";
                    }
                    else
                    {
                        title = name + "x";
                    }
                    break;
                }
        }

        title += countStr;
        img.spriteName = imgData.Name;
        if (atlas != null)
        {
            if (img.atlas != atlas)
            {
                img.atlas = atlas;
            }
        }
        description.text = title;

        float sizeScale = imgData.BagScale;
        if (sizeScale <= 0f)
        {
            sizeScale = 1f;
        }
        //面板的大小
        img.MakePixelPerfect();
        img.width = (int)(img.width * sizeScale);
        img.height = (int)(img.height * sizeScale);
    }
}
