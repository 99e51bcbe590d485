/*
 * Runs a party scene in three parts: serving plates, guests walking in, and a closing celebration.
 * On Start it creates three hidden guests and gathers up to three plates of food. Foods made
 * earlier come from GameData, and random ones fill the rest. Whole cakes are sliced one after
 * another through the cutter callback chain, and the plates are then laid out. The main character
 * and camera are placed last. The nextStep field drives a step machine: each StepControl call runs
 * the current step, and most steps set the next one. Injected signals run step three, walk a guest
 * in, and play eating animations. PlayEnd destroys the plates and resets the shared PartyData
 * guest table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TabTale;
using TabTale.Zenmenia;

public class PartySceneManager : CCSceneBase {

	private CCCharacterAnimation mAnimCtrl;
	private Camera mMainCam;
	private CCCharacterControl m_CharacterControl;
	private GirlAnimationData aniData;

	/// <summary>
	/// Filled in creation order by CreateCharacter, so the index passed to MoveCharacter and
	/// PlayWalk is the guest's creation order, 0 to 2.
	/// </summary>
	private List<CCCharacterAnimation> characterAnimList = new List<CCCharacterAnimation>();//创建3个

	[HideInInspector]
	public GameObject cake;
	private GameObject topDeco;
	//step0  step1  cakecontrol
	private GameObject cakeControl;
	//step2
	private GameObject drinkControl;//step2
	private GameObject cupcakeControl;//step2
	private GameObject weddingControl;//step2
	//handle
	private GameObject gameControl;
	/// <summary>
	/// Assigned in the Inspector; the shown code never reads guideControl, and the four transforms
	/// below are the start and end points for the guide finger.
	/// </summary>
	public PartyGuideControl guideControl;
	public Transform guideStartPos;
	public Transform guideEndPos;
	public Transform guidefoodStart;
	public Transform guidefoodEnd;

	/// <summary>
	/// Cake objects still waiting to be sliced. CutCake and CutNext consume it from the front, one
	/// cut at a time.
	/// </summary>
	private List<GameObject> cutCakeList = new List<GameObject>();
	private Transform characterParent;

	/// <summary>
	/// Step that the next StepControl call will run. It starts at Step1, so the StepControl call in
	/// Start runs Step1.
	/// </summary>
	public PartyStep nextStep = PartyStep.Step1;
	/// <summary>
	/// Plates on the table. It is replaced by the list from GameData in LoadAllCake, and SetCakePos
	/// places its first three by index.
	/// </summary>
	private List<GameObject> allCakeList = new List<GameObject>();
	[SerializeField]
	private GameObject m_MenuUI;
	[SerializeField]
	private GameObject m_CharacterPanel;
	[SerializeField]
	private CCButton m_NextBtn;
	[SerializeField]
	PartyDragCharacter dragCharacter;
	[SerializeField]
	PartyCakeDrag cakeDrag;
	[SerializeField]
	private ParticleSystem happyPar;
	[SerializeField]
	private ParticleSystem firePar;

	/// <summary>
	/// Princess cake topper taken off a cake before it is cut and put back on the first slice in
	/// CutNext. Set to null once reattached.
	/// </summary>
	private GameObject curTop;
	/// <summary>
	/// Chooses the juice material in GetRandomDrinks: 0 keeps the prefab's material, 1 picks green,
	/// above 1 picks yellow. This class never assigns it, so it keeps the int default of 0.
	/// </summary>
	private int curDrinkColor;
	[Inject]
	public PartyNextStepSignal nextStepSignal{ get; set;}
	[Inject]
	public PartyNextCharSignal nextCharSignal{ get; set;}
	[Inject]
	public PartyPlayAnimSignal playAnimSignal{ get; set;}
	[Inject]
	public GameRecordStateModel recordStateModel{ get; set;}
	[Inject]
	public GameData gameData{ get; set;}

	/// <summary>
	/// Order matters. Guests are created before the food is loaded, and StepControl runs Step1
	/// before InitCharacter, so m_CharacterControl is not set while Step1 runs.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		characterParent = GameObject.Find("Character").transform;
		gameControl = GameObject.Find("GameMainController(Clone)");
		mMainCam = Camera.main;
		ControlCreate();  

		//加载下来要切的蛋糕
		LoadAllCake();

		StepControl();

		//Init character
		InitCharacter();

	} 

	protected override void AddListeners()
	{
		base.AddListeners();
		// Base listeners are added first here and removed last in RemoveListeners, so the base
		// class's subscriptions wrap this class's.
		nextStepSignal.AddListener(ShowStep3);
		nextCharSignal.AddListener(MoveCharacter);
		playAnimSignal.AddListener(PlayCharacterAnim);
	}

	protected override void RemoveListeners()
	{
		nextStepSignal.RemoveListener(ShowStep3);
		nextCharSignal.RemoveListener(MoveCharacter);
		playAnimSignal.RemoveListener(PlayCharacterAnim);
		base.RemoveListeners();
	}

	protected override void OnButtonClick(CCButton button)
	{
		base.OnButtonClick(button);
		// Each Next press advances the step machine once, running whatever nextStep currently
		// holds.
		if(button.ButtonID == GameButtonID.Scene_Next)
		{
			StepControl();
		}
	}

	/// <summary>
	/// Tears the scene down before the base class ends it. It resets the main character's rotation
	/// and scale, deletes the maker cakes held by GameData, destroys every surviving plate, and
	/// clears the PartyData guest table.
	/// </summary>
	protected override void PlayEnd()
	{
		m_CharacterManager.MainCharacter.SetActive(false);
		m_CharacterControl.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		m_CharacterControl.transform.localScale = Vector3.one;
		if(cakeControl != null)
		{
			cakeControl.gameObject.SetActive(false);
		}
		GameData.Instance.deleteMakerCakes ();
		for(int i = 0; i < allCakeList.Count; i++)
		{
			if(allCakeList[i] != null)
			{
				Destroy(allCakeList[i]);
			}
		}
		// A fresh empty dictionary, so the next party starts with no guest entries from this one.
		PartyData.Instance.charAnimList = new Dictionary<int, CCCharacterAnimation>();
		// A locked scene only logs an analytics event; an unlocked one records the daily lock time
		// through EndEvent.
		if(StoreData.Instance.IsSceneLocked(GameSceneID.Party))
		{
			CCFlurry.setFlurry("Party_Scene_Lock");
		}
		else
		{
			EndEvent();
		}
		base.PlayEnd();
	}



	//init character
	private void InitCharacter()
	{
		// Uses the shared main character from the base class's character manager. It places it
		// with fixed transforms, sets the camera to match, and starts its animations with
		// automatic switching.
		m_CharacterManager.MainCharacter.SetActive(true);
		m_CharacterControl = m_CharacterManager.MainCharacter;
		m_CharacterControl.transform.localPosition = new Vector3(0.474f, 0.203f, 1.165f);
		m_CharacterControl.transform.localEulerAngles = new Vector3(0f, -18.53f, 0f);
		m_CharacterControl.transform.localScale = Vector3.one * 0.9f;
		mMainCam.transform.localPosition = new Vector3(-0.572f, 1.46f, 4.405f);
		mMainCam.transform.localEulerAngles = new Vector3(17.5f, 179f, -0.4f);
		aniData = new GirlAnimationData();
		mAnimCtrl = m_CharacterControl.Animation;
		mAnimCtrl.SetAnimatorController("KimAnim");
		mAnimCtrl.SetAnimationData(aniData);
		mAnimCtrl.SetAutoSwithEnable(true);
		mAnimCtrl.SwitchAnimation();
		m_CharacterControl.Shadow.OffsetY = 0.2f;
	}

	/// <summary>
	/// Slides the menu 300 units along local X over half a second and hides the button it was
	/// called with, the same menu move ControlStep2 makes.
	/// </summary>
	private void NextButtonEvent(CCButton button)
	{
		CCAction.MoveLocalX(m_MenuUI, 300, 0.5f, LeanTweenType.linear);
		button.gameObject.SetActive(false);
	}

	/// <summary>
	/// A successful purchase restarts the step machine at Step1 and runs it at once.
	/// </summary>
	protected override void OnPurchasedSucceed(PurchaseIAPResult result)
	{
		base.OnPurchasedSucceed(result);
		nextStep = PartyStep.Step1;
		StepControl();
	}

	//load all cake into the list
	private void LoadAllCake()
	{
		// The list object from GameData becomes allCakeList itself, so random plates added below
		// are appended to that same list.
		allCakeList = GameData.Instance.getMakerCakes ();
		List<GameObject> curList = new List<GameObject> ();
		List<GameObject> cupList = new List<GameObject> ();
		for(int i = 0; i < allCakeList.Count; i++)
		{
			// Every food object carries a GameFoodInformation. Its scene id picks how it is
			// tagged, and whether its mFood child goes to the cut queue or its pieces are gathered
			// for PartyFoodInformation.
			GameSceneID id = allCakeList [i].GetComponent<GameFoodInformation> ().mSceneId;
			allCakeList [i].SetActive (true);
			allCakeList [i].transform.position = Vector3.zero;
			allCakeList [i].transform.localScale = Vector3.one;
			//Birthday cake
			if(id == GameSceneID.BirthdayCake)
			{
				GameObject g = allCakeList [i].GetComponent<GameFoodInformation> ().mFood;
				g.transform.position = Vector3.zero;
				g.transform.localScale = Vector3.one * 0.3f;
				cutCakeList.Add (g);
				allCakeList [i].tag = "BirthdayCake";
			}
			//wedding cake
			if(id == GameSceneID.WeddingCake)
			{
				GameObject g = allCakeList [i].GetComponent<GameFoodInformation> ().mFood;
				g.transform.position = Vector3.zero;
				g.transform.localScale = Vector3.one * 0.3f;
				cutCakeList.Add (g);
				allCakeList [i].tag = "WeddingCake";
			}
			//drink
			if(id == GameSceneID.Drinks)
			{
				// Gathers every descendant whose name contains glass_001, in
				// GetComponentsInChildren order. It needs at least four matches, or indexing
				// cupList[3] throws.
				curList = new List<GameObject> ();
				cupList = new List<GameObject>();
				Transform[] trans2 = allCakeList [i].GetComponentsInChildren<Transform>();
				for(int j = 0; j < trans2.Length; j++)
				{
					if(trans2 [j].name.Contains ("glass_001"))
					{
						cupList.Add (trans2 [j].gameObject);
					}
				}
				// Reorders the four found glasses as found items 2, 3, 0, 1. Example: found order
				// A, B, C, D becomes C, D, A, B in FoodList.
				curList.Add (cupList [2]);
				curList.Add (cupList [3]);
				curList.Add (cupList [0]);
				curList.Add (cupList [1]);
				allCakeList [i].AddComponent<PartyFoodInformation> ().FoodList = curList;
				allCakeList [i].tag = "Drink";
			}
			if(id == GameSceneID.CupCake)
			{
				// Same gathering and 2, 3, 0, 1 reordering as the drinks above, matching cupcake
				// bodies by name; at least four are required.
				curList = new List<GameObject> ();
				cupList = new List<GameObject> ();
				Transform[] trans = allCakeList [i].GetComponentsInChildren<Transform> ();
				for(int j = 0; j < trans.Length; j++)
				{
					if(trans[j].name.Contains("cake@oven_cupcake_cake"))
					{
						cupList.Add (trans [j].gameObject);
					}
				}
				curList.Add (cupList [2]);
				curList.Add (cupList [3]);
				curList.Add (cupList [0]);
				curList.Add (cupList [1]);
				allCakeList [i].AddComponent<PartyFoodInformation> ().FoodList = curList;
				allCakeList [i].tag = "CupCake";
			}
		}
		// Tops the table up to three plates. With two maker foods one random plate is added; with
		// three or more, leftCake is 0 or negative and the loop adds nothing.
		int leftCake = 3 - allCakeList.Count;
		for(int i = 0; i < leftCake; i++)
		{
			// Integer Random.Range excludes its maximum, so this gives 1 to 4: 1 drinks, 2
			// cupcakes, 3 birthday cake, 4 wedding cake.
			int randomMakerCake = Random.Range (1, 5);
			GameObject g;
			switch(randomMakerCake)
			{
				//birthday cake
			case 3:
				// The cake is parented under a plate. The plate carries the tag and goes on the
				// table, while the cake itself is queued in cutCakeList for slicing.
				GameObject birthdayPlate = CCLoad.LoadGameObject ("plate_001", Vector3.zero);
				g = GetRandomBirthdayCake ();
				g.transform.SetParent (birthdayPlate.transform);
				g.tag = "CakeParent";
				// Removes WeddingCakeColorRandom components from the loaded cake so they do not
				// act on it in this scene.
				WeddingCakeColorRandom[] r1 = g.GetComponentsInChildren<WeddingCakeColorRandom> ();
				for(int a = 0; a < r1.Length; a++)
				{
					Destroy (r1 [a]);
				}
				birthdayPlate.tag = "BirthdayCake";
				birthdayPlate.transform.position = Vector3.zero;
				g.transform.position = Vector3.zero;
				g.transform.localScale = Vector3.one * 0.3f;
				birthdayPlate.MoveToLayer (9);
				allCakeList.Add (birthdayPlate);
				cutCakeList.Add (g);
				break;
				//cupcake
			case 2:
				// Four random cupcakes are placed in a diamond on one plate: bottom (0, -0.064),
				// left (-0.079, 0), right (0.079, 0) and top (0, 0.064), all at depth 0.016.
				GameObject cupCake = CCLoad.LoadGameObject ("plate_001", Vector3.zero);
				g = GetRandomCupCake ();
				g.transform.SetParent (cupCake.transform);
				g.transform.localPosition = new Vector3 (0, -0.064f, 0.016f);
				g.transform.localScale = Vector3.one;
				g = GetRandomCupCake ();
				g.transform.SetParent (cupCake.transform);
				g.transform.localPosition = new Vector3 (-0.079f, 0f, 0.016f);
				g.transform.localScale = Vector3.one;
				g = GetRandomCupCake ();
				g.transform.SetParent (cupCake.transform);
				g.transform.localPosition = new Vector3 (0.079f, 0f, 0.016f);
				g.transform.localScale = Vector3.one;
				g = GetRandomCupCake ();
				g.transform.SetParent (cupCake.transform);
				g.transform.localPosition = new Vector3 (0f, 0.064f, 0.016f);
				g.transform.localScale = Vector3.one;
				// Here the found cupcake bodies go into FoodList in hierarchy order, without the
				// 2, 3, 0, 1 reordering used for maker cupcakes.
				cupList = new List<GameObject> ();
				Transform[] trans = cupCake.GetComponentsInChildren<Transform> ();
				for(int j = 0; j < trans.Length; j++)
				{
					if(trans[j].name.Contains("cake@oven_cupcake_cake"))
					{
						cupList.Add (trans [j].gameObject);
					}
				}
				cupCake.AddComponent<PartyFoodInformation> ().FoodList = cupList;
				cupCake.MoveToLayer (9);
				g = cupCake;
				cupList = null;
				cupCake.tag = "CupCake";
				allCakeList.Add (cupCake);
				break;
				//wedding cake
			case 4:
				GameObject weddingPlate = CCLoad.LoadGameObject ("plate_001", Vector3.zero);
				g = GetRandomWeddingCake ();
				g.transform.SetParent (weddingPlate.transform);
				WeddingCakeColorRandom[] r2 = g.GetComponentsInChildren<WeddingCakeColorRandom> ();
				for(int a = 0; a < r2.Length; a++)
				{
					Destroy (r2 [a]);
				}

				weddingPlate.transform.position = Vector3.zero;
				g.transform.position = Vector3.zero;
				g.transform.localScale = Vector3.one * 0.3f;
				g.tag = "CakeParent";
				weddingPlate.tag = "WeddingCake";
				weddingPlate.MoveToLayer (9);
				allCakeList.Add (weddingPlate);
				cutCakeList.Add (g);
				break;
				//Drinks
			case 1:
				// Same diamond of four items as the cupcake plate, using random drinks; the
				// glasses found by name become the plate's FoodList.
				GameObject drinkPlate = CCLoad.LoadGameObject ("plate_001", Vector3.zero);
				g = GetRandomDrinks ();
				g.transform.SetParent (drinkPlate.transform);
				g.transform.localPosition = new Vector3 (0, -0.064f, 0.016f);
				g.transform.localScale = Vector3.one;
				g = GetRandomDrinks ();
				g.transform.SetParent (drinkPlate.transform);
				g.transform.localPosition = new Vector3 (-0.079f, 0f, 0.016f);
				g.transform.localScale = Vector3.one;
				g = GetRandomDrinks ();
				g.transform.SetParent (drinkPlate.transform);
				g.transform.localPosition = new Vector3 (0.079f, 0f, 0.016f);
				g.transform.localScale = Vector3.one;
				g = GetRandomDrinks ();
				g.transform.SetParent (drinkPlate.transform);
				g.transform.localPosition = new Vector3 (0f, 0.064f, 0.016f);
				g.transform.localScale = Vector3.one;
				cupList = new List<GameObject> ();
				Transform[] trans2 = drinkPlate.GetComponentsInChildren<Transform> ();
				for(int j = 0; j < trans2.Length; j++)
				{
					if(trans2[j].name.Contains("glass_001"))
					{
						cupList.Add (trans2 [j].gameObject);
					}
				}
				drinkPlate.AddComponent<PartyFoodInformation> ().FoodList = cupList;
				cupList = null;
				g = drinkPlate;
				drinkPlate.tag = "Drink";
				allCakeList.Add (g);
				break;
			}
		}

		// Slicing starts only after every plate exists, and SetCakePos runs once the cut queue is
		// empty.
		CutCake ();
	}

	//Cut cake
	private void CutCake()
	{
		// Cuts the first queued cake. Its princess topper, if it has one, is first lifted onto the
		// cake's parent so the cutter does not slice it. An empty queue goes straight to
		// positioning the plates.
		if(cutCakeList != null && cutCakeList.Count > 0)
		{
			cutCakeList [0].SetActive (true);
			Transform[] trans = cutCakeList[0].GetComponentsInChildren<Transform> ();
			for(int i = 0; i < trans.Length; i++)
			{
				if(trans[i].name.Contains("princesscake_decoration_topper"))
				{
					curTop = trans [i].gameObject;
					curTop.transform.SetParent (cutCakeList [0].transform.parent);
					break;
				}
			}
			// The cut finishes through the callback, so the chain of cuts runs one at a time:
			// CutNext takes the pieces and starts the next cut.
			cutter.Cut (cutCakeList [0], 2, 45, (pieces) => 
			{
				CutNext (pieces);
			});
		}
		else
		{
			SetCakePos();
		}
	}

	/// <summary>
	/// Handles one finished cut. It puts the lifted topper on the first piece and records all
	/// pieces as the parent's FoodList. It turns off that parent's NullableShatterTool components,
	/// drops the cake from the queue, and either cuts the next cake or positions the plates.
	/// </summary>
	private void CutNext(GameObject[] objs)
	{
		if(curTop != null)
		{
			curTop.transform.SetParent (objs [0].transform);
			// The topper rides on piece 0 at a fixed local offset, so it moves with that slice.
			curTop.transform.localPosition = new Vector3 (0f, -0.015f, 0.045f);
			curTop.transform.localScale = Vector3.one;
			curTop = null;
		}
		List<GameObject> list = new List<GameObject> ();
		for(int i = 0; i < objs.Length; i++)
		{
			list.Add (objs [i]);
		}

		objs [0].transform.parent.gameObject.AddComponent<PartyFoodInformation> ().FoodList = list;
		// Turning these tools off on the plate that holds the pieces keeps the slices from being
		// cut again.
		NullableShatterTool[] trans = objs [0].transform.parent.GetComponentsInChildren<NullableShatterTool> ();
		foreach (NullableShatterTool tool in trans) {
			tool.enabled = false;
		}
		// Removing the cut cake makes the next one index 0, which is why each pass only ever looks
		// at cutCakeList[0].
		cutCakeList.RemoveAt (0);
		if(cutCakeList != null && cutCakeList.Count > 0)
		{
			cutCakeList [0].SetActive (true);
			Transform[] trans2 = cutCakeList[0].GetComponentsInChildren<Transform> ();
			for(int i = 0; i < trans2.Length; i++)
			{
				if(trans2[i].name.Contains("princesscake_decoration_topper"))
				{
					curTop = trans2 [i].gameObject;
					curTop.transform.SetParent (cutCakeList [0].transform.parent);
					break;
				}
			}
			cutter.Cut (cutCakeList [0], 2, 45, (pieces) => 
				{
					CutNext (pieces);
				});
		}
		else
		{
			SetCakePos();
		}
	}

	//set cake position
	private void SetCakePos()
	{
		if(allCakeList != null)
		{
			for(int i = 0; i < allCakeList.Count; i++)
			{
				if(i == 0)
				{
					allCakeList [i].transform.localPosition = new Vector3 (0.069f, 0.34f, 1.674f);
				}
				if(i == 1)
				{
					allCakeList [i].transform.localPosition = new Vector3 (-0.344f, 0.346f, 1.674f);
				}
				if(i == 2)
				{
					allCakeList [i].transform.localPosition = new Vector3 (-0.766f, 0.346f, 1.674f);
				}
				allCakeList [i].SetActive (true);
				BoxCollider col = allCakeList [i].GetComponent<BoxCollider> ();
				if(col == null)
				{
					col = allCakeList [i].AddComponent<BoxCollider> ();
				}
				col.center = new Vector3 (0, 0, 0.1f);
				col.size = Vector3.one * 0.2f;
			}
		}
	}

	//step control
	public void StepControl()
	{
		switch(nextStep)
		{
		case PartyStep.Step0:
			Step0 ();
			break;
		case PartyStep.Step1:
			Step1 ();
			break;
		case PartyStep.Step2:
			Step2 ();
			break;
		case PartyStep.Step3:
			Step3 ();
			break;
		case PartyStep.EndStep:
			StepEnd ();
			break;
		}
	}

	//no lock
	private void Step0()
	{
			if(!StoreData.Instance.IsSceneLocked(GameSceneID.Party))
			{
				nextStep = PartyStep.Step1;
				StepControl ();
			}
	}

	//cake control
	private void Step1()
	{
		CCFlurry.startSceneDurationTime ("Party_Scene_Preparation_duration_unlocked");
		cakeDrag.m_MoveEnable = false;
		cakeDrag.enabled = false;
		CleanStars ();
		nextStep = PartyStep.Step2;
	}

	//food persentation
	private void Step2()
	{
		StartCoroutine (ControlStep2 ());
		nextStep = PartyStep.Step3;
	}

	//bubble
	private void Step3()
	{
		CCFlurry.endSceneDurationTime ("Party_Scene_Preparation_duration_unlocked");
		CCFlurry.startSceneDurationTime ("Party_Scene_Feeding_Guests_duration_unlocked");
		StartCoroutine (ControlStep3 ());
		nextStep = PartyStep.EndStep;
	}

	private void StepEnd()
	{
		CCFlurry.endSceneDurationTime ("Party_Scene_Feeding_Guests_duration_unlocked");
		StartCoroutine (ControlEndStep ());
	}

	/// <summary>
	/// Marks the click in GameData and leaves for the map scene; ControlEndStep wires it to the
	/// Next button.
	/// </summary>
	private void GotoPaint(CCButton button)
	{
		gameData.isClick = true;
		GameMainController.EnterScene(GameSceneID.Map);
	}

	private IEnumerator ControlEndStep()
	{
		// Reads PartyData's guest table by keys 1 to Count, so it needs the keys to be consecutive
		// from 1. Example: Count 3 reads keys 1, 2 and 3. Each guest plays the satisfied animation
		// for its character id.
		for(int i = 1; i < PartyData.Instance.charAnimList.Count + 1; i++)
		{
			GameCharacterID cId = PartyData.Instance.charAnimList [i].GetComponent<CCCharacterControl> ().CharacterID;
			switch(cId)
			{
			case GameCharacterID.Baby:
				PartyData.Instance.charAnimList [i].PlayAnimation (GameData.Instance.CA_Baby_Satisfied);
				break;
			case GameCharacterID.Bunny:
				PartyData.Instance.charAnimList [i].PlayAnimation (GameData.Instance.CA_Bunny_Satisfied);
				break;
			case GameCharacterID.Puppy:
				PartyData.Instance.charAnimList [i].PlayAnimation (GameData.Instance.CA_Puppy_Satisfied);
				break;
			case GameCharacterID.Kitty:
				PartyData.Instance.charAnimList [i].PlayAnimation (GameData.Instance.CA_Kitty_Satisfied);
				break;
			}
		}
		m_NextBtn.gameObject.SetActive (true);
		// The Next button is reused as the exit: it gets a yes sprite, a looping 1.1 scale pulse
		// and a particle effect, and its click now calls GotoPaint.
		m_NextBtn.onClick = GotoPaint;
		Sprite spr = CCLoad.LoadSprite ("common_btn_yes");
		m_NextBtn.GetComponent<Image>().sprite = spr;
		LeanTween.scale (m_NextBtn.gameObject, new Vector3 (1f, 1f, 1f) * 1.1f, 1f).setLoopPingPong ();
		CCLoad.LoadGameObject ("particle_getfree", m_NextBtn.transform, true);
		CCSound.Play (GameAudioType.Button_Released);
		happyPar.Play ();
		firePar.Play ();
		CCSound.Play (GameAudioType.Contest_Result_Fire);
		yield return new WaitForSeconds (6);
	}

	private IEnumerator ControlStep2()
	{
		// Slides the menu away and hides Next, waits out the half-second tween, then moves and
		// turns the camera. After another half second the first guest walks in.
		CCAction.MoveLocalX (m_MenuUI, 300, 0.5f, LeanTweenType.linear);
		m_NextBtn.gameObject.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		CCAction.MoveLocal (mMainCam.gameObject, new Vector3 (-0.14f, 1.41f, 4.79f), 0.5f, LeanTweenType.linear);
		LeanTween.rotateLocal (mMainCam.gameObject, new Vector3 (13, 179.0821f, -0.408f), 0.5f);
		yield return new WaitForSeconds (0.5f);
		MoveCharacter (0);
	}

	private IEnumerator ControlStep3()
	{
		// Hides Next, moves the main character and camera to the serving view, and after the
		// half-second tween shows the food-drag finger and turns cake dragging back on.
		m_NextBtn.gameObject.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		m_CharacterControl.transform.position = new Vector3 (0.59f, 0.173f, 0.52f);
		m_CharacterControl.transform.localEulerAngles = new Vector3 (0f, -16f, 0f);
		CCAction.MoveLocal (mMainCam.gameObject, new Vector3 (-0.35f, 1.02f, 3.37f), 0.5f, LeanTweenType.linear);
		LeanTween.rotateLocal (mMainCam.gameObject, new Vector3 (10.8f, 179f, -0.4f), 0.5f);
		yield return new WaitForSeconds (0.5f);
		GameMainController.Guide.ShowFinger (guidefoodStart.position, guidefoodEnd.position, false);
		cakeDrag.m_MoveEnable = true;
		cakeDrag.enabled = true;
	}

	/// <summary>
	/// Picks three different guests out of four by removing each drawn id from rad, so no guest
	/// type repeats. Each gets a random body variant from 1 to 4.
	/// </summary>
	private void ControlCreate()
	{
		//random create 3 character
		string name;
		Vector3 pos;
		List<int> rad = new List<int>(){
			1,
			2,
			3,
			4
		};
		for(int i = 0; i < 3; i++)
		{
			int index = Random.Range (0, rad.Count);
			int ran = rad [index];
			// Removing by value here removes the id just drawn, since each of 1 to 4 appears once.
			rad.Remove (ran);//containes 1 2 3 4
			int pos_n = Random.Range (1, 5);
			switch(ran)
			{
			case 1:
				name = "baby";
				pos = new Vector3 (2.14f, 0.015f, 1.497f);
				CreateCharacter (name, pos_n, GameCharacterID.Baby, "BabyAnim", pos);
				break;
			case 2:
				name = "bunny";
				pos = new Vector3 (2.14f, 0.008f, 1.497f);
				CreateCharacter (name, pos_n, GameCharacterID.Bunny, "BunnyAnim", pos);
				break;
			case 3:
				name = "kitty";
				pos = new Vector3 (2.14f, 0.006f, 1.497f);
				CreateCharacter (name, pos_n, GameCharacterID.Kitty, "KittyAnim", pos);
				break;
			case 4:
				name = "puppy";
				pos = new Vector3 (2.14f, 0f, 1.497f);
				CreateCharacter (name, pos_n, GameCharacterID.Puppy, "PuppyAnim", pos);
				break;
			}
		}
	}

	//创建角色
	private void CreateCharacter(string name, int index, GameCharacterID characterID, string animName, Vector3 startPos)
	{
		//Setting prefab name
		string chaName = string.Format ("Character/{0}_{1:D3}", name, index);
		//Setting character control game object
		CCCharacterControl characterControl = CCCharacterControl.CreateCharacter (characterID, null);
		//Character animation data
		CharacterAnimationData aniData = new CharacterAnimationData();
		//Find all child of raw hip
		Transform[] cloneBinds = characterControl.GetComponentsInChildren<Transform> ();
		//load body accroding to the prefab name
		GameObject characterPrefab = CCLoad.LoadGameObject (chaName, characterControl.transform, true);
		// A missing body prefab returns early, after the control exists but before it is added to
		// characterAnimList.
		if(characterPrefab == null)
		{
			return;
		}
		//bind bone to the target body
		SkinnedMeshRenderer[] skinneds = characterPrefab.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer skin in skinneds)
		{
			BindBone (cloneBinds, skin);
		}

		//when character id is baby, head parent is character control
		if(characterID == GameCharacterID.Baby)
		{
			// For the baby only, the head is moved directly under the control.
			characterControl.GetComponentInChildren<CCCharacterBody> ().Head.transform.SetParent (characterControl.transform);
		}

		characterControl.Animation.SetAnimatorController (animName);

		//re avatar
		if(characterID == GameCharacterID.Baby)
		{
			// Clearing and reassigning the same avatar makes the Animator take it up again with
			// the hierarchy as it now stands, after the head moved.
			Avatar avatar = characterControl.gameObject.GetComponent<Animator> ().avatar;
			characterControl.gameObject.GetComponent<Animator> ().avatar = null;
			characterControl.gameObject.GetComponent<Animator> ().avatar = avatar;
		}
		//set characteranimationdata and scale
		switch(characterControl.CharacterID)
		{
		case GameCharacterID.Baby:
			characterControl.Animation.SetAnimationData (new CharacterAnimationData ());
			characterControl.transform.localScale = Vector3.one * 1.1f;
			break;
		case GameCharacterID.Kitty:
			characterControl.Animation.SetAnimationData (new KittyAnimtionData ());
			characterControl.transform.localScale = Vector3.one * 1.1f;
			break;
		case GameCharacterID.Bunny:
			characterControl.Animation.SetAnimationData (new BunnyAnimationData ());
			characterControl.transform.localScale = Vector3.one * 1.2f;
			break;
		case GameCharacterID.Puppy:
			characterControl.Animation.SetAnimationData (new PuppyAnimtionData ());
			characterControl.transform.localScale = Vector3.one * 1.1f;
			break;
		default:
			break;
		}
		//add list
		characterAnimList.Add (characterControl.Animation);

		// SetParent keeps the world position by default, so the position set here survives the
		// reparenting below. The guest faces -90 on Y and stays hidden until PlayWalk shows it.
		characterControl.Animation.SwitchAnimation ();
		characterControl.transform.localPosition = startPos;
		characterControl.transform.SetParent (characterParent);
		characterControl.transform.localEulerAngles = new Vector3 (0, -90f, 0);
		characterControl.Shadow.OffsetY = 0.02f;
		characterControl.gameObject.SetActive (false);
	}

	//bind bone
	private void BindBone(Transform[] hips, SkinnedMeshRenderer smr)
	{
		List<Transform> childBinds = new List<Transform> ();
		//loop in bone child
		for(int i = 0; i < smr.bones.Length; i++)
		{
			for(int j = 0; j < hips.Length; j++)
			{
				if(hips [j].name == smr.bones [i].name)
				{
					childBinds.Add (hips [j]);
					break;
				}
			}
		}
		smr.bones = childBinds.ToArray ();
	}

	//play anim
	private void PlayCharacterAnim(int index)
	{
		int i = Random.Range (1, 5);
		switch(i)
		{
		case 1:
			PartyData.Instance.charAnimList [index].PlayAnimation (GameData.Instance.CA_Baby_Eat);
			break;
		case 2:
			PartyData.Instance.charAnimList [index].PlayAnimation (GameData.Instance.CA_Baby_EatBlackpepper);
			break;
		case 3:
			PartyData.Instance.charAnimList [index].PlayAnimation (GameData.Instance.CA_Baby_EatLemon);
			break;
		case 4:
			PartyData.Instance.charAnimList [index].PlayAnimation (GameData.Instance.CA_Baby_EatChili);
			break;
		}
	}

	//move character
	private void MoveCharacter(int index)
	{
		StartCoroutine (PlayWalk (index));
	}

	//walk
	private IEnumerator PlayWalk(int index)
	{
		characterAnimList [index].gameObject.SetActive (true);
		characterAnimList [index].PlayAnimation (GameData.Instance.CA_Baby_Walk);
		dragCharacter.m_MoveEnable = false;
		CCAction.MoveLocalX (characterAnimList [index].gameObject, 0.672f, 3.5f, LeanTweenType.linear);
		yield return new WaitForSeconds (3.5f);
		CCAction.RotateToY (characterAnimList [index].gameObject, 0, 0.5f, LeanTweenType.linear);
		yield return new WaitForSeconds (0.5f);
		characterAnimList [index].PlayAnimation (GameData.Instance.CA_Baby_Standby);
		// Only the first guest shows the drag guide finger.
		if(index == 0)
			GameMainController.Guide.ShowFinger (guideStartPos.position, guideEndPos.position, true);
		dragCharacter.m_MoveEnable = true;
	}

	private void ShowStep3()
	{
		Step3 ();
	}

	//random produce birthday cake
	private GameObject GetRandomBirthdayCake()
	{
		//0 is princess, 1 is normal
		int i = Random.Range (0, 2);
		// i 0 builds a princess cake with toppers 1 to 6; i 1 builds a normal birthday cake with
		// toppers 1 to 7 plus a random top cream from 1 to 6. Example: i 0 and top 3 load
		// cake_top/princesscake_decoration_topper_003.
		string pName = i == 0 ? "PrincessCakeParent" : "NormalBirCakeParent";
		GameObject cParent = new GameObject (pName);
		string name = i == 0 ? "vote_cake/princess_cake_001" : "vote_cake/birthday_cake_001";
		GameObject child = CCLoad.LoadGameObject(name, cParent.transform, true);
		child.transform.localPosition = Vector3.zero;
		int top = i == 0 ? Random.Range(1,7) : Random.Range(1,8);
		// The princess topper name is the one CutCake searches for, so only princess toppers are
		// lifted off before cutting.
		name = (i == 0) ? "princesscake_decoration_topper_00" : "birthday_decoration_topper_00";
		name = "cake_top/" + name + top;
		child = CCLoad.LoadGameObject(name, cParent.transform, true);
		if(i != 0)
		{
			name = "cake_topcream/birthday_topcream_00" + Random.Range (1, 7);
			child = CCLoad.LoadGameObject(name, cParent.transform, true);
		}
		return cParent;
	}

	//random produce wedding cake
	private GameObject GetRandomWeddingCake()
	{
		GameObject cParent = new GameObject ("WeddingCakeParent");
		GameObject child = CCLoad.LoadGameObject ("vote_cake/cakedesign_cake_001", cParent.transform, true);
		child.transform.localPosition = Vector3.zero;
		string name = "cake_top/wedding_decoration_topper_00" + Random.Range (1, 7);
		child = CCLoad.LoadGameObject (name, cParent.transform, true);
		// Each of the three tiers gets a ribbon with a 50% chance. Only the ribbon style varies,
		// from 1 to 7. Example: tier 2 with style 4 loads ribbon_001_004_002.
		for(int i = 1; i < 4; i++)
		{
			if(Random.value > 0.5f)
			{
				int ribbon = 1;
				name = "ribbon_00" + ribbon + "_00" + Random.Range (1, 8) + "_00" + i;
				child = CCLoad.LoadGameObject (name, cParent.transform, true);
			}
		}
		return cParent;
	}

	//random produce cup cake
	private GameObject GetRandomCupCake()
	{
		GameObject cParent = new GameObject ("CupCakeParent");
		string name = "cupcake/cake@oven_cupcake_cake_0" + Random.Range (1, 7);

		GameObject child = CCLoad.LoadGameObject (name, cParent.transform, true);
		child.transform.localPosition = Vector3.zero;

		// The frosting shape fs, from 1 to 8, also picks the topper's position and rotation and
		// the 3D decoration's position from gameData, so every item sits correctly on that shape.
		int fs = Random.Range (1, 9);
		name = "cupcake_frosting/papercup_cream_00" + fs + "_00" + Random.Range (1, 7);
		GameObject item = CCLoad.LoadGameObject (name, child.transform, true);

		// D3 pads the decoration number, from 1 to 14, to three digits; 7 gives
		// Papercup_decoration_007.
		name = string.Format ("cupcake_top/Papercup_decoration_{0:D3}", Random.Range (1, 15));
		item = CCLoad.LoadGameObject (name, child.transform, true);
		item.transform.localPosition = gameData.getTopLocalPos (fs);
		item.transform.localEulerAngles = gameData.getTopLocalRotation (fs);

		name = gameData.GetCupCakeDecorationName (fs, Random.Range (1, 7));
		item = CCLoad.LoadGameObject (name, child.transform, true);
		item.transform.localPosition = gameData.getDecoration3dLocalPos (fs);
		name = "vote_papercup_coasters_001";
		item = CCLoad.LoadGameObject (name, cParent.transform, true);
		item.transform.localPosition = Vector3.up * 0.003f;

		// Scaled 2.5 times on the parent, so the cupcake, its items and the coaster scale
		// together.
		cParent.transform.localScale = Vector3.one * 2.5f;
		return cParent;
	}

	//random produce Drinks
	private GameObject GetRandomDrinks()
	{
		GameObject cParent = new GameObject ("DrinkParent");
		string name = "drink/glass_001_0" + Random.Range (1, 7);
		GameObject child = CCLoad.LoadGameObject (name, cParent.transform, true);
		child.transform.localPosition = Vector3.up * 0.001f;
		child.transform.localScale = Vector3.one;
		// The pour behaviour from the glass prefab is removed, so the drink here is only for
		// display.
		if(child.GetComponent<CakeCupcakePourItem>() != null)
		{
			Destroy (child.GetComponent<CakeCupcakePourItem> ());
		}
		if(curDrinkColor > 0)
		{
			string matName = curDrinkColor > 1 ? "mat_yellow/juice_001_yellow" : "mat_green/juice_001_green";
			// Instantiating the loaded material gives this glass its own copy, so recolouring one
			// drink does not change the shared asset.
			child.transform.GetChild(0).GetComponent<Renderer>().material  = GameObject.Instantiate (Resources.Load<Material>(matName));
		}

		int fs = Random.Range (1, 9);
		name = "cupcake_frosting/papercup_cream_00" + fs + "_00" + Random.Range (1, 7);
		// Frosting, toppers, decoration and straw are hung under the glass's glassCollider child,
		// with the same fs-based placement as cupcakes.
		GameObject item = CCLoad.LoadGameObject (name, child.transform.FindChild ("glassCollider"), true);

		name = string.Format ("cupcake_top/Papercup_decoration_{0:D3}", Random.Range (1, 15));
		item = CCLoad.LoadGameObject (name, child.transform.FindChild ("glassCollider"), true);
		item.transform.localPosition = gameData.getTopLocalPos (fs);
		item.transform.localEulerAngles = gameData.getTopLocalRotation (fs);
		name = gameData.GetCupCakeDecorationName (fs, Random.Range (1, 7));
		item = CCLoad.LoadGameObject (name, child.transform.FindChild ("glassCollider"), true);
		item.transform.localPosition = gameData.getDecoration3dLocalPos (fs);

		name = "drink_straw/cake_drinkstraw_00" + Random.Range (1, 7);
		item = CCLoad.LoadGameObject (name, child.transform.FindChild ("glassCollider"), true);
		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = Vector3.one;

		name = "vote_glass_coasters_00" + Random.Range (1, 5);
		item = CCLoad.LoadGameObject (name, cParent.transform, true);
		item.transform.localPosition = Vector3.up * 0.003f;

		cParent.transform.localScale = Vector3.one * 2.5f;
		return cParent;
	}


	/// <summary>
	/// Records the time in DailySceneLockData; PlayEnd calls it only when the party scene is not
	/// locked.
	/// </summary>
	private void EndEvent()
	{
		DailySceneLockData.Instance.SaveTime();
	}

}
