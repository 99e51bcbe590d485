/*
 * Star shop popup. It wires every child CCButton to its own click handler and shows the current
 * recipe's price. Its only action is closing.
 */
using UnityEngine;

using UnityEngine.UI;

using TabTale;
using TabTale.Zenmenia;

//商店界面
public class StarStoreView : CCPopupView
{
    #region dependence
    /// <summary>
    /// 游戏数据
    /// </summary>
    [Inject]
    public TabTale.Zenmenia.GameData gameData { get; set; }

  
    #endregion


    [SerializeField]
    private Text mStarCount;

    protected override void Awake()
    {
        base.Awake();
        _view = GetComponent<AppModalView>();

        // Assigning onClick replaces any handler already on each button, so this popup's handler
        // is the only one that runs.
        CCButton[] v_ButtonArray = transform.GetComponentsInChildren<CCButton>();
        for (int i = 0; i < v_ButtonArray.Length; i++)
        {
            v_ButtonArray[i].onClick = OnButtonClick;
        }

        // The price is read once in Awake. If the current recipe changes later, the label keeps
        // the old value.
        mStarCount.text = gameData.getCurRecipeItemPrice().ToString();
    }

    protected override float Show()
    {
        transform.localScale = Vector3.one;
        gameObject.SetActive(true);
        return 0.0f;
    }

    protected override float Hide()
    {
        // Hide starts no animation and returns a zero duration, so closing is immediate.
        return 0.0f;
    }

    #region Events
    protected override void OnRegister()
    {
        base.OnRegister();
    }

    protected override void OnUnRegister()
    {


        base.OnUnRegister();
    }

    protected override void AddListeners()
    {
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {


        base.RemoveListeners();
    }

    /// <summary>
    /// 按钮点击事件
    /// </summary>
    private void OnButtonClick(CCButton button)
    {
        switch (button.ButtonID)
        {
            // Close is the only button handled. Any other button ID does nothing.
            case GameButtonID.Popup_Close:
                _view.Close();
                break;
        }
    }


    #endregion
}
