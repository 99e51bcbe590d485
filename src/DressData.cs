using System.Collections.Generic;
#if !UNITY_WEBPLAYER && !UNITY_WEBGL

#endif
using UnityEngine;

public static class DressCategoryTypeExtensions
{
    public static int GetColorCount(this DressType scene, DressCategory category)
    {
        return 4;
    }

    public static bool IsAcessory(this DressCategory _type)
    {
        switch (_type)
        {
            case DressCategory.Glasses:
            case DressCategory.Necklace:
            case DressCategory.Earrings:
            case DressCategory.Gloves:
                return true;
        }
        return false;
    }

    public static List<DressCategory> GetSlotList(this DressCategory _type)
    {
        List<DressCategory> _list = new List<DressCategory>();
        _list.Add(_type);

        //定制两件或两件以上的组合
        if (_type == DressCategory.Dress)
        {
            _list.Add(DressCategory.Apron);
            _list.Add(DressCategory.Top);
            _list.Add(DressCategory.Bottom);
        }

        if (_type == DressCategory.Apron)
        {
            _list.Add(DressCategory.Dress);
        }

        if (_type == DressCategory.Top)
        {
            _list.Add(DressCategory.Dress);
        }

        if (_type == DressCategory.Bottom)
        {
            _list.Add(DressCategory.Dress);
        }

        return _list;
    }

    public static float GetRate(this DressCategory _type)
    {
        if (_type.IsAcessory())
        {
            _type = DressCategory.Acessory;
        }
        float rate = 0;
        switch (_type)
        {
            case DressCategory.Dress:
                rate = 0.08f;
                break;
            case DressCategory.Top:
            case DressCategory.Bottom:
            case DressCategory.Shoes:
            case DressCategory.Stocking:
            case DressCategory.Swimwear:
                rate = 0.04f;
                break;
        }
        return rate;
    }

    public static string GetSpriteName_Normal(this DressCategory category, DressType _Scenetype)
    {
        // 新郎只有此5个选项
        if (_Scenetype == DressType.Bridgeroom)
        {
            switch (category)
            {
                case DressCategory.Hair:
                    return "bridgeroom_category/dressup_icon_boy_hairs";
                case DressCategory.Body:
                    return "bridgeroom_category/dressup_icon_boy_skins";
                case DressCategory.Suit:
                    return "bridgeroom_category/dressup_icon_boy_suits";
                case DressCategory.Tie:
                    return "bridgeroom_category/dressup_icon_boy_tie";
                case DressCategory.Shoes:
                    return "bridgeroom_category/dressup_icon_boy_shoses";
            }
        }
        if (_Scenetype == DressType.Bridge)
        {
            switch (category)
            {
                case DressCategory.Dress:
                    return "bride_category/dressup_icon_girl_predesigned";
                case DressCategory.PlayerDesign:
                    return "bride_category/dressup_icon_girl_playerdesigned";
                case DressCategory.Veil:
                    return "bride_category/dressup_icon_girl_veil";
                case DressCategory.Shoes:
                    return "bride_category/dressup_icon_girl_shoes";
                case DressCategory.Jewelry:
                    return "bride_category/dressup_icon_girl_jewelry";
                case DressCategory.Gloves:
                    return "bride_category/dressup_icon_girl_glove";
                case DressCategory.Bouquets:
                    return "bride_category/dressup_icon_girl_bouquets";
            }
        }
        if (_Scenetype == DressType.Cakegirl)
        {
            switch (category)
            {
				case DressCategory.Dress:
                    return "category_sprite/dressup_btn_dress";
                case DressCategory.Apron:
                    return "category_sprite/dressup_btn_apron";
                case DressCategory.Top:
                    return "category_sprite/dressup_btn_top";
                case DressCategory.Shoes:
                    return "category_sprite/dressup_btn_shoes";
                case DressCategory.Bottom:
                    return "category_sprite/dressup_btn_pants";
                case DressCategory.Headwear:
                    return "category_sprite/dressup_btn_headwear";
                case DressCategory.Hat:
                    return "category_sprite/dressup_btn_hat";
            }
        }
        return "null";
    }

    public static string GetSpriteName_Selected(this DressCategory category, DressType _Scenetype)
    {
	        // 新郎只有此5个选项
        if (_Scenetype == DressType.Bridgeroom)
        {
            switch (category)
            {
                case DressCategory.Hair:
                    return "bridgeroom_category/dressup_icon_boy_hairs_xz";
                case DressCategory.Body:
                    return "bridgeroom_category/dressup_icon_boy_skins_xz";
                case DressCategory.Suit:
                    return "bridgeroom_category/dressup_icon_boy_suits_xz";
                case DressCategory.Tie:
                    return "bridgeroom_category/dressup_icon_boy_tie_xz";
                case DressCategory.Shoes:
                    return "bridgeroom_category/dressup_icon_boy_shoses_xz";
            }
        }
        if (_Scenetype == DressType.Bridge)
        {
            switch (category)
            {
                case DressCategory.Dress:
                    return "bride_category/dressup_icon_girl_predesigned_xz";
                case DressCategory.PlayerDesign:
                    return "bride_category/dressup_icon_girl_playerdesigned_xz";
                case DressCategory.Veil:
                    return "bride_category/dressup_icon_girl_veil_xz";
                case DressCategory.Shoes:
                    return "bride_category/dressup_icon_girl_shoes_xz";
                case DressCategory.Jewelry:
                    return "bride_category/dressup_icon_girl_jewelry_xz";
                case DressCategory.Gloves:
                    return "bride_category/dressup_icon_girl_glove_xz";
                case DressCategory.Bouquets:
                    return "bride_category/dressup_icon_girl_bouquets_xz";
            }
        }
        return "null";
    }

    public static GridInfo GetGridInfo(this DressCategory category)
    {
        GridInfo tr = new GridInfo();
        switch (category)
        {
            case DressCategory.Shoes:
                tr.cellSize = new Vector2(112, 124);
                tr.spacing = new Vector2(0, 10);
                break;
            default:
                tr.cellSize = new Vector2(112, 126);
                tr.spacing = new Vector2(0, 10);
                break;
        }
        return tr;
    }

    public static bool GetLockEnable(this DressCategory category)
    {
        GridInfo tr = new GridInfo();
        switch (category)
        {
            case DressCategory.Body:
                return false;
        }
        return true;
    }
}

public class DressData
{
	public static DressType CurDressScene;
    //每种部件的数量
    private Dictionary<DressType, Dictionary<DressCategory, int>> m_DressCount;

    //每种场景的部件类型
    private Dictionary<DressType, List<DressCategory>> m_DressCategoryDict;

    //每种场景的精品屋的类型
    private Dictionary<DressType, List<DressCategory>> m_DressAcessoryDict;
    public bool EnterPersonalShop = false;

    //获得单例实例
    private static DressData _this = null;

    public static DressData Instance
    {
        get
        {
            if (_this == null)
            {
                _this = new DressData();
            }
            return _this;
        }
    }

    #region Init

    public DressData()
    {
        Init();
		InitCategory();
    }

    private void Init()
    {
        m_DressCount = new Dictionary<DressType, Dictionary<DressCategory, int>>();

        //给蛋糕女孩设定部件的数量
        Dictionary<DressCategory, int> _dressCountCfg = new Dictionary<DressCategory, int>();
        _dressCountCfg.Add(DressCategory.Dress, 5);
        _dressCountCfg.Add(DressCategory.Top, 5);
        _dressCountCfg.Add(DressCategory.Headwear, 6);
        _dressCountCfg.Add(DressCategory.Bottom, 5);
        _dressCountCfg.Add(DressCategory.Shoes, 5);
		_dressCountCfg.Add(DressCategory.Hat, 5);
		_dressCountCfg.Add(DressCategory.Apron, 5);

        m_DressCount.Add(DressType.Cakegirl, _dressCountCfg);
    }

    private void InitCategory()
    {
        m_DressCategoryDict = new Dictionary<DressType, List<DressCategory>>();

        //给蛋糕女孩配部件
        List<DressCategory> _dressCategory = new List<DressCategory>() { DressCategory.Dress, DressCategory.Top, DressCategory.Bottom, DressCategory.Apron ,DressCategory.Hat, DressCategory.Shoes, DressCategory.Headwear};
        m_DressCategoryDict.Add(DressType.Cakegirl, _dressCategory);
    }

    #endregion

    public DressCategory[] GetSceneCategory(DressType scene)
    {
        if (m_DressCategoryDict.ContainsKey(scene))
        {
            return m_DressCategoryDict[scene].ToArray();
        }
        return null;
    }

    public List<DressCategory> GetAcessory(DressType scene)
    {
        List<DressCategory> acessory = new List<DressCategory>();
        if (m_DressCount.ContainsKey(scene))
        {
            Dictionary<DressCategory, int> dict = m_DressCount[scene];
            foreach (var item in dict)
            {
                DressCategory category = item.Key;
                if (category.IsAcessory())
                {
                    acessory.Add(category);
                }
            }
        }
        return acessory;
    }

    public int GetCount(DressType scene, DressCategory category)
    {
        if (!m_DressCount.ContainsKey(scene))
        {
            return 0;
        }
        var sceneCount = m_DressCount[scene];
        if (!sceneCount.ContainsKey(category))
        {
            return 0;
        }
        return sceneCount[category];
    }

    //是否可以选择颜色
    public static bool EnableColor(DressCategory category)
    {
        if (category == DressCategory.Dress)
        {
            return false;
        }
        return true;
    }

    public static List<CCDressItemData> GetBasicDressData(DressType _Scene = DressType.Cakegirl)
    {
        List<CCDressItemData> listDefalut = new List<CCDressItemData>();
        switch (_Scene)
        {
            case DressType.Bridge:
                listDefalut.Add(new CCDressItemData(DressType.Bridge, DressCategory.Hair, 1, 1));
                listDefalut.Add(new CCDressItemData(DressType.Bridge, DressCategory.Dress, 1, 1));
                listDefalut.Add(new CCDressItemData(DressType.Bridge, DressCategory.Shoes, 1, 1));
                break;
            case DressType.Bridgeroom:
                listDefalut.Add(new CCDressItemData(DressType.Bridgeroom, DressCategory.Hair, 1, 1));
                listDefalut.Add(new CCDressItemData(DressType.Bridgeroom, DressCategory.Suit, 1, 1));
                listDefalut.Add(new CCDressItemData(DressType.Bridgeroom, DressCategory.Body, 1, 1));
                listDefalut.Add(new CCDressItemData(DressType.Bridgeroom, DressCategory.Shoes, 1, 1));
                break;
            case DressType.Cakegirl:
                listDefalut.Add(new CCDressItemData(DressType.Cakegirl, DressCategory.Headwear, 3, 1));
                listDefalut.Add(new CCDressItemData(DressType.Cakegirl, DressCategory.Top, 1, 1));
                listDefalut.Add(new CCDressItemData(DressType.Cakegirl, DressCategory.Bottom, 1, 1));
                listDefalut.Add(new CCDressItemData(DressType.Cakegirl, DressCategory.Shoes, 2, 1));
                listDefalut.Add(new CCDressItemData(DressType.Cakegirl, DressCategory.Hat, 1, 1));
                break;
        }
        return listDefalut;
    }

    public List<CCDressItemData> GetRandomDressData(DressType _SceneType , bool _SwimwearEnable = true)
    {
        List<DressCategory> randomPart = new List<DressCategory>();
        randomPart.Add(DressCategory.Shoes);
        int range = CCRandom.Range(0, 2);
        if (range == 0)
        {
            randomPart.Add(DressCategory.Dress);
        }
        else if (range == 1)
        {
            randomPart.Add(DressCategory.Top);
            randomPart.Add(DressCategory.Bottom);
        }
        List<CCDressItemData> retData = new List<CCDressItemData>();
        int hairIndex = CCRandom.Range(1, GetCount(_SceneType, DressCategory.Hair) + 1);
        int _defaultColorIndex = CCRandom.Range(1, 10);
        CCDressItemData hairData = new CCDressItemData(_SceneType, DressCategory.Hair, hairIndex , _defaultColorIndex);
        retData.Add(hairData);
        foreach (var item in randomPart)
        {
            int itemIndex = CCRandom.Range(1, GetCount(_SceneType, item)+1);
            retData.Add(new CCDressItemData(_SceneType, item, itemIndex , 1));
        }
        return retData;
    }

    public List<CCDressItemData> GetRandomDressDataWithRemove(DressType _SceneType,List<CCDressItemData> outList, bool _SwimwearEnable = true)
    {
        List<DressCategory> randomPart = new List<DressCategory>();
        randomPart.Add(DressCategory.Shoes);
        int range = CCRandom.Range(0, 2);
        if (range == 0)
        {
            randomPart.Add(DressCategory.Dress);
        }
        else if (range == 1)
        {
            randomPart.Add(DressCategory.Top);
            randomPart.Add(DressCategory.Bottom);
        }
        List<CCDressItemData> retData = new List<CCDressItemData>();
        int hairIndex = CCRandom.Range(1, GetCount(_SceneType, DressCategory.Hair) + 1);
        int _defaultColorIndex = CCRandom.Range(1, 10);
        CCDressItemData hairData = new CCDressItemData(_SceneType, DressCategory.Hair, hairIndex , _defaultColorIndex);
        retData.Add(hairData);
        foreach (var item in randomPart)
        {
            CCDressItemData Acessory = new CCDressItemData(_SceneType, DressCategory.Acessory, 1 , 1);
            foreach (var data in outList)
            {
                if(data.category == item)
                    Acessory = data;
            }
            List<int> sceneCount = new List<int>();
            for(int i = 1; i <= GetCount(_SceneType,item); i++)
            {
                sceneCount.Add(i);
            }
            sceneCount.Remove(Acessory.itemIndex);
            int randomRet = CCRandom.Range(0, sceneCount.Count);
            int itemIndex = sceneCount[randomRet];
            retData.Add(new CCDressItemData(_SceneType, item, itemIndex , 1));
        }
        return retData;
    }
}
