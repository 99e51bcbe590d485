/*
 * Drives the fruit blender step in one of two modes. Both modes lower the juicer, open it, play
 * each ingredient into the fruit root, close it and create a progress bar. Electric mode then
 * waits for switch touches around a four-second timed spin. Manual mode advances the shared water
 * control one frame per crank rotation and lets the full bar end the step. Both modes finish by
 * hiding the bar, opening the glass UI and destroying this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using TabTale;
using TabTale.Zenmenia;

public class CakeJuiceControl : CCDragGameView
{
    [Inject]
    public CakeStepFinishedSingal m_FinishedSingal { get; set; }

    [SerializeField]
    Animation m_Juicer;
    [SerializeField]
    Animation m_Cup;
    [SerializeField]
    GameObject m_RotateFruitRoot;
    [SerializeField]
    Transform m_SwitchTrans;
    [SerializeField]
    CakeSwitchControl m_SwitchControl;

    List<GameObject> m_RotateList;
    CakeStirrerProcess m_ProcessBar;

    /// <summary>
    /// Picks the prefab by the current recipe; any recipe other than these three returns null.
    /// Electric instances never call SetType, so m_MakeType and m_JuiceType keep their default
    /// values.
    /// </summary>
    public static CakeJuiceControl CreateElectric()
    {
        if (GameData.Instance.CurRecipeItemId == RecipeItemId.Smoothie_MangoBanana)
        {
            CakeJuiceControl juice = CCLoad.Load<CakeJuiceControl>("juice/cake_juice_electric_yellow");
            juice.InitWater();
            return juice;
        }
        else if (GameData.Instance.CurRecipeItemId == RecipeItemId.Smoothie_StrawberryBanana)
        {
            CakeJuiceControl juice = CCLoad.Load<CakeJuiceControl>("juice/cake_juice_electric_red");
            juice.InitWater();
            return juice;
        }
        else if (GameData.Instance.CurRecipeItemId == RecipeItemId.Smoothie_AppleKiwi)
        {
            CakeJuiceControl juice = CCLoad.Load<CakeJuiceControl>("juice/cake_juice_electric_green");
            juice.InitWater();
            return juice;
        }
        return null;
    }

    public static CakeJuiceControl CreateManual()
    {
        if (GameData.Instance.CurRecipeItemId == RecipeItemId.Smoothie_MangoBanana)
        {
            CakeJuiceControl juice = CCLoad.Load<CakeJuiceControl>("juice/cake_juice_manual_yellow");
            // SetType and InitManaual run after Load has already run Awake but before Start, so
            // Start's call to Play sees the Manual type.
            juice.SetType(CakeMakeType.Manual);
            juice.InitManaual();
            return juice;
        }
        else if (GameData.Instance.CurRecipeItemId == RecipeItemId.Smoothie_StrawberryBanana)
        {
            CakeJuiceControl juice = CCLoad.Load<CakeJuiceControl>("juice/cake_juice_manual_red");
            juice.SetType(CakeMakeType.Manual);
            juice.InitManaual();
            return juice;
        }
        else if (GameData.Instance.CurRecipeItemId == RecipeItemId.Smoothie_AppleKiwi)
        {
            CakeJuiceControl juice = CCLoad.Load<CakeJuiceControl>("juice/cake_juice_manual_green");
            juice.SetType(CakeMakeType.Manual);
            juice.InitManaual();
            return juice;
        }
        return null;
    }

    protected override void AddListeners()
    {
        base.AddListeners();
    }
    protected override void RemoveListeners()
    {
        base.RemoveListeners();
    }

    protected override void Awake()
    {
        base.Awake();
        CCSound.Play(GameAudioType.Cake_FruitMix_In);

        // The juicer starts half a unit above its rest height; Start tweens it down to 0 over 0.8
        // seconds and only then calls Play.
        m_Juicer.transform.SetLocal_Y(0.5f);
    }
    public void InitWater()
    {
        // The water effect belongs to the CakeStepControl found in the scene and is moved onto
        // this blender. It must be set before PlayElectricRotate or OnManaualRotate use it.
        m_WaterControl = UnityEngine.Object.FindObjectOfType<CakeStepControl>().waterControl;
        m_WaterControl.transform.position = this.transform.position;

        m_WaterControl.InitColor();
    }

    public void InitManaual()
    {
        InitWater();

        m_ManaualRotate = GetComponentInChildren<JuiceManaualControl>();
        // Each crank rotation reported by JuiceManaualControl calls OnManaualRotate.
        m_ManaualRotate.onRotate = OnManaualRotate;
        m_WaterControl.InitManaual();
    }

    CakeMakeType m_MakeType;
    CakeJuiceType m_JuiceType;

    public void SetType(CakeMakeType type)
    {
        m_MakeType = type;

        m_JuiceType = CakeStepData.Instance.juiceType;
    }

    protected override void Start()
    {
        base.Start();

        LeanTween.moveLocalY(m_Juicer.gameObject, 0f, 0.8f).setOnComplete(
            () =>
            {
                Play(m_MakeType);
            });
    }

    public void Play(CakeMakeType type)
    {
        if (type == CakeMakeType.Electric)
        {
            StartCoroutine(PlayElectric());
        }
        else
        {
            StartCoroutine(PlayManual());
        }
    }

    IEnumerator PlayElectric()
    {
        yield return InitPutFruit();
        CCGuideManager guide = GameMainController.Guide;
        // Waits for a touch on the switch. The touch plays the switch-on animation, and the spin
        // begins only when that animation ends.
        guide.ShowTouch(CCTool.GetSceneToUIWorldPos(m_SwitchTrans.position),
        () =>
        {
            guide.Hide();

            CCSound.Play(GameAudioType.Cake_FlourMix_TurnOn);
            m_SwitchControl.PlayOn(() =>
            {
                StartCoroutine(PlayElectricRotate());
            });
        });
    }

    IEnumerator PlayElectricRotate()
    {
        PlayRotateFruit();

        m_WaterControl.transform.position = this.transform.position;
        m_WaterControl.gameObject.SetActive(true);
        CCSound.Play(this.gameObject, GameAudioType.Cake_FlourMix_Loop, true);
        m_Juicer.Play("rotate_start");
        m_Juicer.PlayQueued("rotate_loop", QueueMode.CompleteOthers);
        m_WaterControl.PlayRotate();

        // The bar fills from 0 to 1 over the same four seconds the coroutine waits, so it is full
        // when the switch prompt reappears.
        LeanTween.value(this.gameObject, (float percent) =>
        {
            m_ProcessBar.SetPercent(percent);
        }, 0f, 1f, 4f);

        yield return new WaitForSeconds(4f);

        CCGuideManager guide = GameMainController.Guide;
        guide.ShowTouch(CCTool.GetSceneToUIWorldPos(m_SwitchTrans.position),
        () =>
        {
            guide.Hide();
            // Stops the looping blend sound started on this object before the turn-off sound
            // plays.
            CCSound.Stop(this.gameObject);
            CCSound.Play(GameAudioType.Cake_FlourMix_TurnOff);
            m_SwitchControl.PlayOff(() =>
            {
                StartCoroutine(PlayRotateEnd());
            });
        });
    }

    IEnumerator PlayRotateEnd()
    {
        m_Juicer.Play("rotate_end");
        m_WaterControl.PlayRotateEnd();
        // Gives rotate_end three seconds to play before the bar leaves and the glass UI opens.
        yield return new WaitForSeconds(3f);
        m_ProcessBar.Hide();
        ShowGlassUI();
    }

    IEnumerator InitPutFruit()
    {
        yield return new WaitForSeconds(0.5f);
        CCSound.Play(GameAudioType.Cake_FruitMix_Open);
        yield return m_Juicer.WaitForPlay("open_01");
        yield return new WaitForSeconds(0.5f);

        yield return PlayBowl();
        // After all ingredients are in, moves the camera to a fixed position and rotation over 0.3
        // seconds.
        yield return CCTool.MoveGameobject(Camera.main.gameObject, new Vector3(-0.955f, 0.21f, 0.012f), new Vector3(5.51f, 180f, 0f), 0.3f, null);

        CCSound.Play(GameAudioType.Cake_FruitMix_Close);
        yield return m_Juicer.WaitForPlay("close");

        // The progress bar exists only from this point on, so code touching m_ProcessBar must run
        // after InitPutFruit.
        m_ProcessBar = CakeStirrerProcess.Create();

        yield return new WaitForSeconds(0.2f);
    }

    IEnumerator PlayOpenPour()
    {
        float camera_x = Camera.main.transform.position.x + 0.1f;
        LeanTween.moveX(Camera.main.gameObject, camera_x, 0.3f);
        m_Glass.Play();

        m_WaterControl.PlayPour();
        yield return m_Juicer.WaitForPlay("pour");

        yield return new WaitForSeconds(1f);
        PlayEnd();
    }

    void PlayEnd()
    {
        m_FinishedSingal.Dispatch(CakeStep.Mix_Fruit);
        m_WaterControl.gameObject.SetActive(false);
    }

    #region 手動
    IEnumerator PlayManual()
    {
        yield return InitPutFruit();
        // onFinished can only be assigned here, after InitPutFruit has created the bar; the bar
        // calls it when SetPercent reaches 1.
        m_ProcessBar.onFinished = OnManaualFinished;
        m_ManaualRotate.PlayInit();
    }

    void OnManaualRotate()
    {
        // On the first rotation the fruit spins away and the water appears; the flag keeps that
        // from happening again.
        if (!m_ManaualHideFruit)
        {
            m_WaterControl.transform.position = this.transform.position;
            m_WaterControl.gameObject.SetActive(true);
            PlayRotateFruit();
            m_ManaualHideFruit = true;
        }
        CCSound.Play(GameAudioType.Cake_FruitMix_Manual);
        m_WaterControl.PlayByFrame();
        // Once the water control reports 1, SetPercent triggers the OnManaualFinished handler
        // assigned in PlayManual.
        m_ProcessBar.SetPercent(m_WaterControl.GetPercent());
    }

    void OnManaualFinished()
    {
        m_WaterControl.PlayRotateEnd();
        m_ManaualRotate.PlayEnd();
        StartCoroutine(ManaualFinished());
    }

    IEnumerator ManaualFinished()
    {
        yield return new WaitForSeconds(3f);
        m_ProcessBar.Hide();
        m_ManaualRotate.PlayEnd();
        ShowGlassUI();
    }
    #endregion

    void ShowGlassUI()
    {
        CakeJuiceGlassControl glass_ui = CakeJuiceGlassControl.Create();
        // Tweening to the current scale changes nothing visible. It acts as a one-second delay
        // before this object is destroyed and the water hidden.
        LeanTween.scale(gameObject, transform.localScale, 1f).setOnComplete(() =>
        {
            Destroy(gameObject);
            m_WaterControl.gameObject.SetActive(false);
        });
    }

    JuiceManaualControl m_ManaualRotate;

    void OnGlassSelect(CakeJuiceGlassTag glass)
    {
        // The chosen glass is parented to this object and slid to local zero, after which the pour
        // runs.
        m_Glass = glass;
        glass.transform.parent = this.transform;
        LeanTween.moveLocal(glass.gameObject, Vector3.zero, 0.3f).setOnComplete(() =>
        {
            StartCoroutine(PlayOpenPour());
        });
    }

    CCFrameAniamtion m_RotateAnimation;
    CakeJuiceGlassTag m_Glass;
    CakeJuiceBowl m_bowl;

    CakeJuiceWaterControl m_WaterControl;

    IEnumerator PlayBowl()
    {
        m_RotateList = new List<GameObject>();
        // Ingredients play in list order, each one waiting for the previous. Milk uses its own
        // object and every other type uses a bowl of that type, while a null list adds nothing.
        List<CakeJuiceType> list = CakeStepData.Instance.GetJuiceList();
        if (list == null)
        {
            yield break;
        }

        foreach (CakeJuiceType type in list)
        {
            if (type == CakeJuiceType.Milk)
            {
                CakeJuiceMilk milk = CakeJuiceMilk.Create(this.transform);
                yield return milk.Play(m_RotateFruitRoot.transform);
            }
            else
            {
                CakeJuiceBowl bowl = CakeJuiceBowl.Create(type, this.transform);
                yield return bowl.Play(m_RotateFruitRoot.transform);
            }
        }
    }

    bool m_ManaualHideFruit;
    void PlayRotateFruit()
    {
        // Over half a second the fruit root spins one full turn and shrinks to half size, then is
        // deactivated.
        LeanTween.rotateAround(m_RotateFruitRoot, Vector3.up, -360f, 0.5f);
        LeanTween.scale(m_RotateFruitRoot, Vector3.one * 0.5f, 0.5f).setOnComplete(() =>
        {
            m_RotateFruitRoot.SetActive(false);
        });
    }
}
