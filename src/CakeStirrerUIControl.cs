/*
 * Builds the manual or electric choice panel for a mixing step and passes the player's choice to
 * the select callback. The panel is destroyed once a choice is made.
 */
using System;
using UnityEngine;
using TabTale;
using TabTale.Zenmenia;

public class CakeStirrerUIControl : GameView
{
    [SerializeField]
    CCButton m_ButtonManual;
    [SerializeField]
    CCButton m_ButtonElectric;
    [SerializeField]
    ButtonStateControl m_ButtonState;

    public static CakeStirrerUIControl Create(CakeStep step,Action<CakeMakeType> select)
    {
        CakeStirrerUIControl stirrer = null;
        // Only Flour_Mix and Mix_Fruit have a panel; any other step returns null without storing
        // the callback.
        if (step == CakeStep.Flour_Mix)
        {
            stirrer = CCLoad.Load<CakeStirrerUIControl>("stirrer/cake_stirrer_ui", GameMainController.UICamera.transform);
            // The key joins the current scene's name with a step suffix and is passed to the
            // button state's InitRVInfo.
            stirrer.setFlurryKey(CCFlurry.getFlurrySceneName(GameData.Instance.CurSceneID) + "_Flour_Electric");
        }
        else if (step == CakeStep.Mix_Fruit)
        {
            stirrer = CCLoad.Load<CakeStirrerUIControl>("juice/cake_juice_blender_ui", GameMainController.UICamera.transform);
            stirrer.setFlurryKey(CCFlurry.getFlurrySceneName(GameData.Instance.CurSceneID) + "_Fruit_Electric");
        }
        if (stirrer != null)
        {
            stirrer.SetOnSelect(select);
        }

        return stirrer;
    }

    void setFlurryKey(string key)
    {
        m_ButtonState.InitRVInfo(GameProductID.AllItems, key);
    }

    Action<CakeMakeType> onSelect = (t) => { };
    public void SetOnSelect(Action<CakeMakeType> select)
    {
        onSelect = select;
    }

    protected override void Awake()
    {
        base.Awake();
        // Points the canvas at the same UI camera it was parented under.
        this.GetComponent<Canvas>().worldCamera = GameMainController.UICamera;
        m_ButtonManual.onPress = OnManually;
        m_ButtonElectric.onPress = OnElectric;
    }

    void OnManually(CCButton button, bool down)
    {
        // Acts only on press-down; release events are ignored.
        if (down)
        {
            CCSound.Play(GameAudioType.Button_Normal);
            onSelect(CakeMakeType.Manual);
            Destroy(gameObject);
        }
    }
    void OnElectric(CCButton button, bool down)
    {
        if (down)
        {
            // When ShowRV reports true the press stops here, so no choice is sent and the panel
            // stays open.
            if (m_ButtonState.ShowRV())
            {
                return;
            }
            CCSound.Play(GameAudioType.Button_Normal);
            onSelect(CakeMakeType.Electric);
            Destroy(gameObject);
        }

    }
}
