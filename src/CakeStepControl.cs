/*
 * Runs the cake preparation sequence. Each finished step arrives through m_FinishedSingal,
 * CakeStepData picks the next step for the current recipe, and PlayStep spawns the control object
 * for that step. The shared bowl object, m_PlantControl, is built in Awake (except in the Drinks
 * scene), rebuilt or removed on the plane signals, and rebuilt on demand by the PlantControl
 * getter. Steps that need the bowl as a parent reach it through that getter. init starts the chain
 * with CakeStep.None. The Bowl_Create and Bowl_Destory steps dispatch the finished signal
 * themselves, so the sequence moves on without player input. The flour steps share m_FlourControl,
 * so the mixing steps reuse the flour made by the shake step.
 */
using System;
using UnityEngine;

public class CakeStepControl : TabTale.GameView
{
	[Inject]
	public CakeStepFinishedSingal m_FinishedSingal{ get; set; }

	[Inject]
	public CakeDesignSigin m_CakeDesignSignal { get; set; }

	[Inject]
	public CakePlaneDestroySingal m_PlaneDestroySignal { get; set; }

	[Inject]
	public CakePlaneCreateSingal m_PlaneCreateSignal { get; set; }

	[Inject]
	public TabTale.Zenmenia.GameData gameData{ get; set; }

	public CakeJuiceWaterControl waterControl;
	/// <summary>
	/// Holds the shared CakeStepData instance, which decides the order of steps for each recipe.
	/// </summary>
	CakeStepData
		m_StepData = CakeStepData.Instance;

	CakeOvenControl
		m_OvenControl;

	CakeFlourControl
		m_FlourControl;

	CakePlantControl
		m_PlantControl;


	CakeColorTextureControl
		m_TextureControl;

	/// <summary>
	/// Creates the bowl on first read whenever the field is null. This happens in the Drinks scene,
	/// where Awake skips the bowl, and after DestoryPlane or a finished Baking step has removed it.
	/// </summary>
	public CakePlantControl PlantControl
	{
		get
		{
			if (m_PlantControl == null)
			{
				CraetePlane();
			}

			return m_PlantControl;
		}
	}

	/// <summary>
	/// Every listener added here is removed in RemoveListeners with the same delegate. A new signal
	/// must be handled in both methods.
	/// </summary>
	protected override void AddListeners()
	{
		base.AddListeners();
		m_FinishedSingal.AddListener(OnStepFinished);

		m_PlaneCreateSignal.AddListener(CraetePlane);
		m_PlaneDestroySignal.AddListener(DestoryPlane);
	}

	protected override void RemoveListeners()
	{
		base.RemoveListeners();
		m_FinishedSingal.RemoveListener(OnStepFinished);

		m_PlaneCreateSignal.RemoveListener(CraetePlane);
		m_PlaneDestroySignal.RemoveListener(DestoryPlane);
	}

	protected override void Awake()
	{
		base.Awake();
		// The oven is found among this object's children, so the Baking step needs one in the
		// hierarchy below it.
		m_OvenControl = GetComponentInChildren<CakeOvenControl>();

		if (TabTale.Zenmenia.GameData.Instance.CurSceneID != GameSceneID.Drinks)
		{
			m_PlantControl = CakePlantControl.Create();
		}

		// The texture control is loaded as a child of this object; GetFlourTexture and
		// TextureControl read it.
		m_TextureControl = CCLoad.Load<CakeColorTextureControl>("CakeTextureControl", transform);
	}

	/// <summary>
	/// Destroys any existing bowl before making a new one, so this reference never holds two bowls.
	/// The field is cleared at once rather than waiting for the object to go away.
	/// </summary>
	void CraetePlane()
	{
		if (m_PlantControl != null)
		{
			Destroy(m_PlantControl.gameObject);
			m_PlantControl = null;
		}

		m_PlantControl = CakePlantControl.Create();
	}

	void DestoryPlane()
	{
		if (m_PlantControl != null)
		{
			Destroy(m_PlantControl.gameObject);
			m_PlantControl = null;
		}
	}

	/// <summary>
	/// Passing None asks CakeStepData for the step that follows None, which is the first step of
	/// the recipe. It also keeps the completion sound from playing at start.
	/// </summary>
	public void init()
	{
		OnStepFinished(CakeStep.None);
	}

	[Inject]
	public TabTale.Zenmenia.GameRecordStateModel m_Record
	{
		get;
		set;
	}

	/// <summary>
	/// Advances the sequence one step: it works out the next step, reports progress, starts the
	/// next step and then plays the completion sound.
	/// </summary>
	void OnStepFinished(CakeStep step)
	{
		// The bowl is removed once baking ends. A later step that reads PlantControl gets a fresh
		// one.
		if (step == CakeStep.Baking)
		{
			DestoryPlane();
		}

		CakeStep next_step = m_StepData.GetNextStep(gameData.CurRecipeItemId, step);
		// The progress reported is the index of the step about to start, not the one just
		// finished.
		CCFlurry.setPreparationProgress(gameData.CurSceneID, m_StepData.GetStepIndex(gameData.CurRecipeItemId, next_step));

		// This event fires only when both first-time flags are set and the scene is BirthdayCake.
		// The step index is part of the name, so index 3 gives "..._Step_3_Completed".
		if (m_Record.FirstTimeFlow == true && m_Record.FirstTimeFlow1 == true && gameData.CurSceneID == GameSceneID.BirthdayCake) {
			CCFlurry.setFlurry("First_Time_Flow_BirthdayCake_Prepararion_Step_" + m_StepData.GetStepIndex(gameData.CurRecipeItemId, next_step).ToString () + "_Completed");
		}

		PlayStep(next_step);

		// No sound plays at start (None) or before the automatic bowl steps, which finish on their
		// own.
		if (step != CakeStep.None && next_step != CakeStep.Bowl_Create && next_step != CakeStep.Bowl_Destory)
		{
			CCSound.Play(GameAudioType.Cake_Item_Complete);

		}
	}

	/// <summary>
	/// Maps a step to the object that carries it out. SelectCups and any unlisted step create
	/// nothing here, so the sequence moves on only when other code dispatches the finished signal.
	/// </summary>
	void PlayStep(CakeStep step)
	{

		switch (step)
		{
			case CakeStep.Egg:
				CakeEggControl.Create(PlantControl.RotateRoot);
				break;
			case CakeStep.Butter_Melt:
				CakeButterMelt.Create(CakeStep.Butter_Melt);
				break;
			case CakeStep.Butter_Pour:
                CakeDragPourControl.Create(CakeStep.Butter_Pour, PlantControl.transform);
                break;
			case CakeStep.Chocolate_Melt:
				CakeButterMelt.Create(CakeStep.Chocolate_Melt);
				break;
			case CakeStep.Chocolate_Pour:
                CakeDragPourControl.Create(CakeStep.Chocolate_Pour, PlantControl.transform);
                break;
			case CakeStep.Sugar_Pour:
                CakeDragPourControl.Create(CakeStep.Sugar_Pour, PlantControl.transform);
                break;
			case CakeStep.Cocoa_Pour:
                CakeDragPourControl.Create(CakeStep.Cocoa_Pour, PlantControl.transform);
                break;
			case CakeStep.Flour_Shake:
				// The flour control is kept in the field so that Flour_Mix or Mix_Heavy later stir
				// the same flour.
				m_FlourControl = CakeFlourControl.Create(PlantControl.transform);

				m_FlourControl.SetFollowTransform(PlantControl.RotateRoot);


				m_FlourControl.Play();
				break;
			case CakeStep.Flour_Mix:

				CakeStirrerControl stirrer = CakeStirrerControl.Create(PlantControl.transform);
				
				// This covers recipes that reach mixing without a Flour_Shake step: the flour is
				// created here and made to follow the bowl's rotate root.
				if (m_FlourControl == null)
				{
					m_FlourControl = CakeFlourControl.Create(PlantControl.transform);
					m_FlourControl.SetFollowTransform(PlantControl.RotateRoot);
				}

				stirrer.SetFlourControl(m_FlourControl, m_PlantControl);
				stirrer.Play();
				break;
			case CakeStep.Mix_Heavy:
				CakeStirrerHeavyControl heavy = CakeStirrerHeavyControl.Create();
				
				if (m_FlourControl == null)
				{
					m_FlourControl = CakeFlourControl.Create(PlantControl.transform);
					m_FlourControl.SetFollowTransform(PlantControl.RotateRoot);
				}
				heavy.SetFlourControl(m_FlourControl, PlantControl);
				heavy.Play();
				break;
			case CakeStep.Flour_Pour:
				CakePourControl pour_control = CakePourControl.Create(gameData.CurShapeType, PlantControl);
				pour_control.Play(gameData.CurRecipeLayer);
				break;
			// After the oven finishes, OnStepFinished destroys the bowl, because the step just
			// finished is Baking.
			case CakeStep.Baking:
				m_OvenControl.Play(gameData.CurShapeType, gameData.CurRecipeLayer);
				break;
			case CakeStep.Banana_Peel:
				CakeBananaPeel.Create();
				break;
			case CakeStep.Apple_Peel:
				CakeApplePeelControl.Create();
				break;
			case CakeStep.Apple_Cut:
				CakeAppleCutControl.Create();
				break;
			case CakeStep.Kiwi_Peel:
				CakeKiwiControl.Create();
				break;
			case CakeStep.Mango_Peel:
				CakeMangoControl.Create();
				break;
			case CakeStep.StrawBerry_Cut:
				CakeStrawberryControl.Create();
				break;
			case CakeStep.Mix_Fruit:
				CreateFruitMix();
				break;
			case CakeStep.PullOffCherryStems:
				PullOffCherryStemsControl.Create(PlantControl.RotateRoot);
				break;
			case CakeStep.PourCherries:
				PourCherriesControl.Create(PlantControl.transform);
				break;
			case CakeStep.SelectCups:
				break;
			case CakeStep.FillTheCups:
				CakeCupControl.Create();
				break;
			case CakeStep.CupcakeFrosting:
				CupCakeAndDrinkDecorationControl.Create(gameData.CurShapeType);
				break;
			case CakeStep.Lemon_Zest:
				CakeLemonControl.Create();
				break;

			case CakeStep.Cheese_Grate:
				GrateCheeseControl.Create();
				break;
			case CakeStep.Salt:
				CakeSaltControl.Create(PlantControl.transform);
				break;
			case CakeStep.Marshmallow_Melt:
				CakeCottonMelt.Create();
				break;
			case CakeStep.Milk:
				CakeMilkControl.Create(PlantControl.transform);
				break;
			case CakeStep.FragranceBottle:
                // PlantControl is read first on this line, so m_PlantControl has already been
                // filled when the next line uses it.
                CakeDragPourControl d = CakeDragPourControl.Create(CakeStep.FragranceBottle, PlantControl.transform);
                d.SetRotateRoot(m_PlantControl.RotateRoot);
								break;
			case CakeStep.Cheese_Pour:
                CakeDragPourControl.Create(CakeStep.Cheese_Pour, PlantControl.transform);
				break;
			case CakeStep.Lemon_Put:
                CakeDragPourControl.Create(CakeStep.Lemon_Put, PlantControl.transform);
				break;
			case CakeStep.Sugar_Weight:
				CakeWeighSugar.Create(CakeStep.Sugar_Weight);
				break;
			case CakeStep.Cocoa_Weight:
				CakeWeighSugar.Create(CakeStep.Cocoa_Weight);
				break;
			case CakeStep.CupcakeDecoration3D:
				CakeCup3DControl.Create();
				break;
			// The bowl is removed, then the step reports itself finished at once, so
			// OnStepFinished moves straight on.
			case CakeStep.Bowl_Destory:

				if (m_PlantControl != null)
				{
					Destroy(m_PlantControl.gameObject);
					m_PlantControl = null;
				}

				m_FinishedSingal.Dispatch(CakeStep.Bowl_Destory);
				break;
			// Any old bowl is replaced with a new one, and the step then finishes itself like
			// Bowl_Destory.
			case CakeStep.Bowl_Create:

				if (m_PlantControl != null)
				{
					Destroy(m_PlantControl.gameObject);
					m_PlantControl = null;
				}
               
				m_PlantControl = CakePlantControl.Create();
				m_FinishedSingal.Dispatch(CakeStep.Bowl_Create);
				break;
			case CakeStep.Banana_Bowl:
				CakeFourFruitControl bananaBowl = CakeFourFruitControl.Create(CakeStep.Banana_Bowl, CakeJuiceType.Banana, m_PlantControl.transform);

				bananaBowl.SetPlaneRoot(m_PlantControl.RotateRoot);
				break;
			case CakeStep.StrawBerry_Bowl:
				CakeFourFruitControl berryBowl = CakeFourFruitControl.Create(CakeStep.StrawBerry_Bowl, CakeJuiceType.StawBerry, m_PlantControl.transform);

				berryBowl.SetPlaneRoot(m_PlantControl.RotateRoot);
				break;
			case CakeStep.Flour_Pour_PipingBag:
				CakeFlourcupPourControl.Create();
				break;
			case CakeStep.End:
				GameMainController.EnterScene(GameSceneID.Map);
				break;
			// Control passes to whatever listens for the design signal; this class dispatches no
			// finish for this step.
			case CakeStep.CakeDesign:

				m_CakeDesignSignal.Dispatch();

				break;
		}
	}


	/// <summary>
	/// Returns the enum value that follows step, in the order Enum.GetValues gives (sorted by
	/// underlying value). A value not found gives End.
	/// </summary>
	CakeStep GetNextTest(CakeStep step)
	{
		var values = Enum.GetValues(typeof(CakeStep));

		var count = values.Length;
		for (int i = 0; i < count; i++)
		{
			CakeStep value = (CakeStep)values.GetValue(i);
			if (value == step)
				return (CakeStep)values.GetValue(i + 1);
		}

		return CakeStep.End;
	}



	/// <summary>
	/// Moves the main camera to a fixed position and rotation over one second, then opens the
	/// stirrer UI. Choosing Electric or Manual there creates the matching juice control.
	/// </summary>
	void CreateFruitMix()
	{
		StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, new Vector3(-0.951f, 0.46f, 0), new Vector3(23.8f, 180, 0),1f,()=>{
			CakeStirrerUIControl.Create(CakeStep.Mix_Fruit,(CakeMakeType type)=>{
				switch (type) 
				{
				case CakeMakeType.Electric:
					CakeJuiceControl.CreateElectric();
					break;
				case CakeMakeType.Manual:
                    CakeJuiceControl.CreateManual();
                    
					break;
				}
			});
		},LeanTweenType.linear));
	}


	/// <summary>
	/// Passes the index on to the texture control, which sets the valid range.
	/// </summary>
	public Texture GetFlourTexture(int index)
	{
		return m_TextureControl.GetFlourTexture(index);
	}

	public CakeColorTextureControl TextureControl
	{
		get { return m_TextureControl; }
	}

}
