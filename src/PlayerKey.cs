/*
 * Holds string constants, grouped by feature, that other code uses as keys and names. Several also
 * appear elsewhere as literals: DailySceneLockData reads and writes "Personal_LockTime" and
 * "Personal_LockTime_Showed" directly, and saves the shown flag as a bool through SetData. A
 * change to one of these values must therefore be repeated at those literals, or the stored entry
 * will no longer be found.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Has only public const members, so values are fixed at compile time and copied into every place
/// that uses them; nothing here changes at run time.
/// </summary>
public class PlayerKey 
{
    /// <summary>
    /// For most keys the value repeats the constant name. Where the two differ, as with
    /// DailyPersentTime, stored data and lookups go by the value, so renaming a constant is
    /// harmless but editing its string moves the data to a new key.
    /// </summary>
    public const string HomeData_Gift = "HomeData_Gift";
    public const string HomeData_Button = "HomeData_Button";
    public const string HomeData_Scene = "HomeData_Scene";
    public const string GameItem_Count = "GameItem_Count";
    public const string HomeData_Character = "HomeData_Character";
    public const string DailyPersentTime = "DailyPresentTime";
    public const string DailyPersentShowed = "DailyPresentShowed";
    public const string FirstEnterGameProcess = "FirstEnterGameProcess";
    public const string ProcessDailyCard = "ProcessDailyCard";

    //新手引导,第一章数据Key
    public const string First_Guide_Step_001_Finished = "first_guide_step_001_finished";
    public const string First_Guide_Step_002_Finished = "first_guide_step_002_finished";
    /// <summary>
    /// DailyGiftPopupView also reads this value as a literal to decide whether to hide its Later
    /// button, so the two must stay identical.
    /// </summary>
    public const string First_Guide_Step_003_Finished = "first_guide_step_003_finished";

    //特效Key
    //主角按钮特效
    public const string Tallenor_SkinnedMesh_Effect = "Tallenor_SkinnedMesh_Effect";
    //主角按钮飘浮特效
    public const string Tallenor_SkinnedMesh_Effect_Layer_Effect = "Tallenor_SkinnedMesh_Effect_Effect_Layer";
    //闪烁特效Key
    public const string Tallenor_Button_Effect = "particle_getfree";

    //自定义阅览存储Key
    //个人购物袋
    public const string Personal_Bag = "shoppingbag";
    //个人购物袋小手出现时间 每天轮回出现此引导
    public const string Personal_LockTime = "Personal_LockTime";
    //是否弹出过页面.0表示未弹出.否则为已经弹出.
    public const string Personal_LockTime_Showed = "Personal_LockTime_Showed";
    //个人购物袋图片
    public const string Personal_Select_Image = "personalshopper_select";
    //个人购物袋,显示待赢的赠送图片的次数.
    public const string Personal_First_ShowWin = "personalshopper_firstShowWin";

    //提示信息
    public const string Common_Prompt_Popup = "Prompt_Popup";
    //首页小赠送
    public const string Common_Scene_Gift = "scene_gift_canvas";
    //金币
    public const string Common_Gold_Ctrl = "Gold_Bag_Canvas";
    public const string Common_Gold_Prefab = "Gold_Prefab";
    public const string Common_Fly_Text = "FlyNumber";
    public const string Common_Unenough_Gold = "unenough_gold";

    //换装
    public const string Player_Prefabs = "player_prefabs";
    public const string FlowerGirl_Prefabs = "flowergirl_prefabs";
    public const string Dress_Category = "dress_category";
    public const string Dress_Item = "dress_item";
    public const string Dress_Save = "dress_save";
    public const string Dress_ButtonState = "DressButtonState";
    public const string Dress_ButtonState_NoMat = "dress_button_state_nomat";
    //换装动画控制
    public const string Dress_Anim_Ctrl = "dressupAnim";

    //商店界面的名称文件
    public const string Store_Name_NoAds = "txt_store_remove_ads";
    public const string Store_Name_Ads_Removed = "txt_store_no_ads";
    public const string Store_txt_Unlocked = "txt_store_product_unlocked";
    
    //商店商品界面跳转key
    public const string Store_MainStore     = "Panel_MainStore";
    /// <summary>
    /// The padding before each "=" exists only in source; the panel strings themselves contain no
    /// spaces.
    /// </summary>
    public const string Store_MiniStore     = "Panel_MiniStore";
    public const string Store_SceneLock     = "Panel_SceneLock";
    public const string Store_StarStore     = "Panel_StarStore";
    public const string Store_NoInternet    = "Store_NoInternet";

    //商店商品类型
    public const string Store_ButtonState = "ItemButtonState";

    public const string Store_PopupKey = "store";

    //积分挑战赛
    public const string DailyGiftCard = "DailyGiftCard";
    /// <summary>
    /// GameShowRateUsCommand opens the popup with the literal "RateUsPopup", which must keep
    /// matching this value.
    /// </summary>
    public const string RateUsPopup = "RateUsPopup";
    //地图提示
    public const string Map_Bag = "map_shoppingbag";
    //地图小第一天烟花鼓起的骰子
    public const string Map_Gift_Box = "MapGiftBox";
    //地图中蛋糕册按钮引导
    public const string Map_Cake_Book = "CakeAlbumPopup";

    //UserBehavior

    //游戏启动次数
    public const string UB_LuanchTimes = "GameLuanchTimes";
    //地图进入次数
    public const string UB_MapEntryCount = "UB_MapEntryCount";
    //地图是否是第一次
    public const string UB_MapFirstEntry = "UB_MapFirstEntry";
    //派对第一阶段上传index
    public const string UB_FirstPartyInvitationOpen = "UB_First_Party_Invitation_Open";
    /// <summary>
    /// The open and click values share one prefix and differ only in the last word, which keeps the
    /// two entries apart.
    /// </summary>
    public const string UB_FirstPartyInvitationClick = "UB_First_Party_Invitation_Click";
    //派对第一阶段
    public const string UB_FirstParty = "First_Scene_Entry_PartyDesign_Progrssion";
    //派对第二阶段
    public const string UB_SecondParty = "First_Scene_Entry_PartyDesign_Progrssion";
    //派对home大厅提示是否还显示
    public const string UB_HomePromptGuide = "UB_HomePromptGuide";
    //UB_DoneNumber
    public const string UB_DoneNumber = "UB_DoneNumber";

    //派对次数统计
    public const string UB_EntriesCount = "UB_EntriesCount";

    //首次游戏引导点击了什么
    public const string UB_FirstGuideResult = "UB_FirstGuideResult";

   //物体变灰Shader
    public const string Shader_Half = "CUSTOM/Toon/Transparent (Queue Deferred)/HSVDiscolor";

    //蛋糕设计
    //蛋糕，cuppackes父节点的父节点上
    public const string Cakedesign_Button_Item     = "cakeCategory/cakedesign_button_item";     //预留
    /// <summary>
    /// All cake design button values share the "cakeCategory/" prefix, including the cupcake group
    /// that follows.
    /// </summary>
    public const string Cakedesign_Button_Cream     = "cakeCategory/cakedesign_button_cream";     //预留
    public const string Cakedesign_Button_Photo     = "cakeCategory/cakedesign_button_photo";
    public const string Cakedesign_Button_Frosting  = "cakeCategory/cakedesign_button_frosting";
    public const string Cakedesign_Button_Patten    = "cakeCategory/cakedesign_button_patten";
    public const string Cakedesign_Button_Topper   = "cakeCategory/cakedesign_button_topper";
    public const string Cakedesign_Button_Decoration = "cakeCategory/cakedesign_button_decoration"; 
    public const string Cakedesign_Button_Ribbon    = "cakeCategory/cakedesign_button_ribbon";
    //Cupcake
    public const string Cakedesign_Button_CupCakeFrosting = "cakeCategory/cakedesign_button_cupcakefrosting";     //icing
    public const string Cakedesign_Button_CupCakeDecoration3d = "cakeCategory/cakedesign_button_cupcakedecoration3d"; //cream
    public const string Cakedesign_Button_CupCakeTopper   = "cakeCategory/cakedesign_button_cupcaketopper";
    public const string Cakedesign_Button_DrinkStraw      = "cakeCategory/cakedesign_button_drinkstraw";
    public const string Cakedesign_Bar_Effect       = "Bar_Open_Effect";
    public const string Cakedesign_ButtonState      = "cake_button_state";

    //保存制作的蛋糕图片
    public const string Cakedesign_Shot = "Cake_Shot";

    /// <summary>
    /// These animation and button-state values mix naming styles, so each must be copied exactly
    /// wherever it is looked up.
    /// </summary>
    public const string Party_Anim_Ctrl = "KimAnim";
    public const string Party_ButtonState = "PartyButtonState";
    public const string Cake_Anim_Ctrl = "CakeGirlAnimController";
    public const string CoverPage_Anim_Ctrl = "CoverGirlAnim";
    public const string Paint_ButtonState     = "PaintButtonState";
    public const string PaintPic_ButtonState = "PaintpicButtonState";

    //比赛结果的分享界面
    public const string Contest_Result_Popup = "contest_result_popup";
    /// <summary>
    /// Both contest values are lower case with underscores, unlike RateUsPopup, and callers must
    /// use them exactly as written.
    /// </summary>
    public const string Contest_Replay_Popup = "vote_replay";
}
