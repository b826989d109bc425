/*
 * Grants and displays the contents of a pack. On the first show it creates six reusable bag slots.
 * Each show with a positive packID fetches that pack's entries, credits each one to the save data
 * by type, fills one slot per entry and hides the rest. GetAltas loads atlases from Resources by
 * name into a static cache.
 */
using System.Collections.Generic;
using Telnefen.Core.Asset;
using UnityEngine;

// 背包界面
public class UIBagPopup : UIPopup
{
    // 加载物品栏图集
    public GameObject group;
    // 背包预制
    public GameObject bagPartPrefab;
    // 是否缓存了 真
    private bool isCached;
    // 预留道具数
    private const int preloadAmount = 6;
    // 全部嘛
    private BagContent[] contents;
    // 能力加载图集
    private static Dictionary<string, UIAtlas> loadedAltas = new Dictionary<string, UIAtlas>();
    // 键值对值属性包id
    public int packID = -1;

    public override void OnLoad()
    {
        base.OnLoad();
    }

    /// <summary>
    /// Plays the shared congratulation effect every time the popup object becomes active.
    /// </summary>
    void OnEnable()
    {       
        UIPopup.Congratulations();
    }

    /// <summary>
    /// A packID of 0 or less shows nothing new. Once a pack is handled, packID returns to -1
    /// whether or not entries were found, so a second show does not grant it again.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();
        // 假设不是缓存
        if (!isCached)
        {
            isCached = true;
            // 那么每次打加滚出预留6个
            contents = new BagContent[preloadAmount];
            for (int i = 0; i < preloadAmount; i++)
            {
                // 给这个group添加必包预制
                GameObject one = NGUITools.AddChild(group, bagPartPrefab);
                // 通过每一个预制控制
                BagContent tree = one.AddComponent<BagContent>();
                // 缓存起来
                contents[i] = tree;
            }
            // 每次缓存的话进行优化
            UIGrid grid = group.GetComponent<UIGrid>();
            // 表格位置强制更新一下
            grid.Reposition();
        }
        // 假设右一个ID
        if (packID > 0)
        {
            // 设置一个informatiiaon表格
            List<PropInfo> packs = PropManager.GetPack(packID);
            // 假设存在对应的消息
            if (packs != null)
            {
                // 显示在包嘛
                Set(packs);
            }
            // 还原ID
            packID = -1;
        }
    }

    // 获得去图集
    //@param name：图集名字
    //@return 图集
    public static UIAtlas GetAltas(string name)
    {
        UIAtlas atlas = null;
        if (!string.IsNullOrEmpty(name))
        {
            // Loaded atlases stay in the static map and are shared by every caller of GetAltas.
            if (!loadedAltas.ContainsKey(name))
            {
                GameObject go = Resources.Load("Altas/" + name) as GameObject;
                // An empty name returns null. A name that fails to load is logged and not cached,
                // so the next call tries Resources again.
                if (go == null)
                {
                    ToolLog.Log(LogUser.All, "不存在altas: " + name);
                    return atlas;
                }
                atlas = go.GetComponent<UIAtlas>();
                // 加载图集
                loadedAltas.Add(name, atlas);
            }
            else
            {
                atlas = loadedAltas[name];
            }
        }
        return atlas;
    }

    // 设置
    // @param:props：值的列表-->背包
    private void Set(List<PropInfo> props)
    {
        // 获得prop的全部
        Dictionary<int, Prop> propTable = CsvTable<Prop>.GetTable();
        // dic 获得img表格
        Dictionary<int, Img> imgTable = CsvTable<Img>.GetTable();
        // props 数目
        int realCount = props.Count;
        // 如果大于
        if (realCount >= contents.Length)
        {
            // Caps the shown entries at the slot count: 8 entries fill all six slots, while 3
            // entries leave slots 3 to 5 hidden.
            realCount = contents.Length;
        }
        bool active = false;
        for (int i = 0; i < contents.Length; i++)
        {
            // active 是否激活 真
            active = (i < realCount);

            if (active)
            {
                int id = props[i].PropId;
                // Both lookups index the tables directly, so every PropId and its ImgID must exist
                // in the Prop and Img tables.
                Prop data = propTable[id];
                int imgId = data.ImgID;
                Img imgData = imgTable[imgId];
                // A null atlas, from an empty or missing name, leaves the slot sprite on its
                // current atlas.
                UIAtlas atlas = GetAltas(imgData.Altas);
                // 每件道具控制
                PropType type = (PropType)data.Type;



                switch (type)
                {
                    // Car and girl rewards take their id from the Prop row's Value text and are
                    // skipped quietly if it is not an integer. The pack count is not used for
                    // ownership.
                    case PropType.Car:
                        // 给汽车car控制
                        int carId = -1;
                        // 赋值int
                        if (int.TryParse(data.Value, out carId))
                        {
                            // 存储住
                            Save.GetCarData().Own(carId);
                        } 
                        break;
                    case PropType.Girl:
                        // 获得女孩ID
                        int girlId = -1;
                        // 设置女孩人
                        if (int.TryParse(data.Value, out girlId))
                        {
                            // 并拥有值化
                            Save.GetGirlData().Own(girlId);
                        }
                        break;
                    // Common props are stored by PropId with the entry's count, while coins and
                    // diamonds add that count to the balance.
                    case PropType.Common:
                        // 获得道具ID
                        int propID = props[i].PropId;
                        // 获得数目
                        int propCount = props[i].PropCount;
                        // 保存道具
                        Save.GetPackData().PickProp(propID, propCount);
                        break;
                    case PropType.Diamond:
                        // 钻石道具
                        int diamond = props[i].PropCount;
                        // 保存钻石
                        Save.GetPackData().Earn(MoneyType.Diamond, diamond);
                        break;

                    case PropType.Coin:
                        // 获得金币道具
                        int coin = props[i].PropCount;
                        // 保存住
                        Save.GetPackData().Earn(MoneyType.Coin, coin);
                        break;
                    // Other types, including Pack, are displayed without being credited here.
                    default:
                        break;
                }
                // 包嘛设置属性
                contents[i].Set(type, atlas, imgData, data.Name, props[i].PropCount);
            }
            // 设置背包包嘛行
            contents[i].gameObject.SetActive(active);
        }
    }
}
