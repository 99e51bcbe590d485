/*
 * Lets the player drag food from plates onto up to three seated characters and plays each serving.
 * A drag start raycasts for a tagged food holder and lifts the first object in its
 * PartyFoodInformation list. Updates move the food across a fixed depth plane and open the mouth
 * of whichever free seat it hovers over. Release either serves the food to that seat or puts it
 * back. Serving picks an eat or drink clip by character name and marks the seat busy for the
 * clip's length; each finished serving is counted, and the twelfth calls the scene manager's
 * StepControl. Seats are numbered 1 to 3 and index PartyData.Instance.charAnimList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TabTale.Plugins.Ads;
using TabTale;
using TabTale.Zenmenia;
using System;

public class PartyCakeDrag : CCDragGameView {

	[SerializeField]
	private PartySceneManager sceneManager;
	/// <summary>
	/// Checked before a new pickup; the code here only ever sets it back to true, after a put-back
	/// or a finished serving.
	/// </summary>
	public bool m_MoveEnable = true;
	/// <summary>
	/// World position the held food came from, used to put it back and handed to the drink's return
	/// action.
	/// </summary>
	private Vector3 start;
	/// <summary>
	/// True while a food object is held; the Updated phase moves food only when this is set.
	/// </summary>
	private bool m_IsGetCake;
	/// <summary>
	/// Seat number under the held food, 1 to 3, or 0 for none; set by CheckMouthPos and read when
	/// serving.
	/// </summary>
	private int curPosIndex;
	/// <summary>
	/// Seat whose mouth was last opened, so that a change of seat can close it first.
	/// </summary>
	private int lastPosIndex;
	private CurCakeType cakeType;
	/// <summary>
	/// The food object being held; it is nulled once served or put back.
	/// </summary>
	private GameObject obj;
	/// <summary>
	/// Seats currently playing an eat or drink clip; a busy seat neither opens its mouth nor
	/// accepts food until its clip length has passed.
	/// </summary>
	private List<int> eatingPos = new List<int>();
	/// <summary>
	/// Scale before pickup; cakes are shrunk while held and get this scale back when put back.
	/// </summary>
	private Vector3 oriScale;

	[Inject]
	public PartyPlayAnimSignal playAnimSignal {get; set;}

    /// <summary>
    /// Running open-then-hold mouth coroutine, stopped before another seat's mouth opens or food is
    /// served.
    /// </summary>
    private Coroutine MouthCor;

    private Animation curDrinkStraw;

    private PartyFoodInformation curFoodInfo;

    /// <summary>
    /// Servings finished so far; reaching exactly 12 advances the scene once.
    /// </summary>
    private int eatCakes;

    /// <summary>
    /// Handles the three drag phases: Started picks up, Updated moves the food and drives the
    /// mouths, Ended serves or restores.
    /// </summary>
    protected override void OnDrag(DragGesture gesture)
	{
		base.OnDrag(gesture);
		switch (gesture.Phase)
		{
		case ContinuousGesturePhase.Started:
			if (m_MoveEnable)
			{
				// Picks the food holder under the touch; the tag on the hit collider decides how
				// its first food object is held.
				Ray ray = Camera.main.ScreenPointToRay(gesture.Position);
				RaycastHit hit;
				//检查碰撞
				if (Physics.Raycast(ray, out hit))
				{
					//检查蛋糕
					if (hit.collider.transform.tag == "BirthdayCake")
					{
						// Birthday cakes are shrunk to 0.2 scale while held, after the original
						// scale is saved.
						cakeType = CurCakeType.Birthday;
						curFoodInfo = hit.transform.GetComponent<PartyFoodInformation>();
						if (curFoodInfo.FoodList.Count > 0)
                        {
                            obj = curFoodInfo.FoodList[0];
                            start = obj.transform.position;
							oriScale = obj.transform.localScale;
                        	obj.transform.localScale = Vector3.one * 0.2f;
							m_IsGetCake = true;
                        }
					}
					if (hit.collider.transform.tag == "Drink")
					{
						cakeType = CurCakeType.Drink;
						curFoodInfo = hit.transform.GetComponent<PartyFoodInformation>();
						// An empty drink holder leaves OnDrag at once.
						if (curFoodInfo.FoodList.Count <= 0)
							return;
						if (curFoodInfo.FoodList.Count > 0)
                        {
                            obj = curFoodInfo.FoodList[0];
                            if (obj != null) {
								start = obj.transform.position;
							    oriScale = obj.transform.localScale;
							    // Drinks are tilted while held; a put-back resets them to (-90, 0,
							    // 0).
							    obj.transform.eulerAngles = new Vector3(-90, -45, 0);
							    m_IsGetCake = true;
                            }
                            
                        }
					}
					//纸杯蛋糕
					if (hit.collider.transform.tag == "CupCake")
					{
						// Cupcakes keep their scale while held.
						cakeType = CurCakeType.Cup;
						curFoodInfo = hit.transform.GetComponent<PartyFoodInformation>();
						if (curFoodInfo.FoodList.Count > 0)
                        {
                            obj = curFoodInfo.FoodList[0];
                            start = obj.transform.position;
							oriScale = obj.transform.localScale;
							m_IsGetCake = true;
                        }
					}

					if (hit.collider.transform.tag == "WeddingCake")
					{
						// Wedding cakes go through the Birthday type, so they take the same shrink
						// and eating path as birthday cakes.
						cakeType = CurCakeType.Birthday;
						curFoodInfo = hit.transform.GetComponent<PartyFoodInformation>();
						if (curFoodInfo.FoodList.Count > 0)
                        {
                            obj = curFoodInfo.FoodList[0];
                            start = obj.transform.position;
							oriScale = obj.transform.localScale;
                            obj.transform.localScale = Vector3.one * 0.2f;
							m_IsGetCake = true;
                        }
					}

					// The pickup sound plays only when something was grabbed.
					if (m_IsGetCake)
						CCSound.Play(GameAudioType.Button_Normal);
				}
			}

			break;
		case ContinuousGesturePhase.Updated:
			if (m_IsGetCake)
			{
				// Intersects the pointer ray with the plane z = 1.32; t is the distance along the
				// ray at which z reaches 1.32. For a ray from z = -8.68 with direction z = 1, t =
				// 10 and the point lands at z = 1.32.
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				float t = (1.32f - ray.origin.z) / ray.direction.z;
				Vector3 target = ray.GetPoint(t);

				// Keeps the food from going below y = 0.4; since the seat boxes need y strictly
				// above 0.4, a clamped position matches no seat.
				if (target.y < 0.4f)
				{
					target.y = 0.4f;
				}
				if (obj != null)
				{
					obj.transform.position = target;

					// Over a free seat: when the seat has changed, the previous seat's mouth is
					// closed and the new one starts opening.
					if (CheckMouthPos(obj.transform.position))
					{
						if (curPosIndex != lastPosIndex)
						{
							if (lastPosIndex != 0)
							{
								if (MouthCor != null)
								{
									StopCoroutine(MouthCor);
								}
								PartyData.Instance.charAnimList[lastPosIndex].Stop();
								PartyData.Instance.charAnimList[lastPosIndex].PlayAnimation(GameData.Instance.CA_Baby_EatCloseMouth);
							}

							MouthCor = StartCoroutine(PlayOpenandHoldMouth(PartyData.Instance.charAnimList[curPosIndex]));
						}
					}else{
						// Left all seats: close the mouth that was open.
						if (curPosIndex == 0 && lastPosIndex != 0)
						{
							if (MouthCor != null)
							{
								StopCoroutine(MouthCor);
							}
							PartyData.Instance.charAnimList[lastPosIndex].Stop();
							PartyData.Instance.charAnimList[lastPosIndex].PlayAnimation(GameData.Instance.CA_Baby_EatCloseMouth);
						}
					}

					// Stored every frame, so the open-mouth coroutine starts only on the frame the
					// seat changes.
					lastPosIndex = curPosIndex;
				}
			}

			break;
		case ContinuousGesturePhase.Ended:
			if (obj != null)
			{
				// When CheckPos returns true it has already started the character's clip and
				// marked the seat busy, so it must run before the food object is moved or cleared.
				if (CheckPos(obj.transform.position))
				{
					if (cakeType == CurCakeType.Birthday 
						|| cakeType == CurCakeType.Cup 
						|| cakeType == CurCakeType.Wedding
                        )
					{
						// EatCake reads obj and curPosIndex before its first yield, and that part
						// runs synchronously inside StartCoroutine, so the resets below do not
						// affect it; drinks are handled inside CheckPos.
						StartCoroutine(EatCake());
					}

                    // The served item leaves the front of its holder's list, so the next pickup
                    // takes the following one.
                    curFoodInfo.FoodList.RemoveAt(0);
					GameMainController.Guide.Hide();
					m_IsGetCake = false;
					curPosIndex = 0;
					lastPosIndex = 0;
					CCSound.Play(GameAudioType.Button_Category);
				}
				else
				{
					// Missed every free seat: the food goes back to where it was picked up and how
					// it looked then.
					obj.transform.position = start;
					obj.transform.localScale = oriScale;
                    if (cakeType == CurCakeType.Drink) {
                        obj.transform.eulerAngles = new Vector3(-90, 0, 0);
                    }


					if (curPosIndex == 0 && lastPosIndex != 0)
					{
						if (MouthCor != null)
						{
							StopCoroutine(MouthCor);
						}
						PartyData.Instance.charAnimList[lastPosIndex].Stop();
						PartyData.Instance.charAnimList[lastPosIndex].PlayAnimation(GameData.Instance.CA_Baby_EatCloseMouth);
					}
					obj = null;
					curPosIndex = 0;
					lastPosIndex = 0;
					m_IsGetCake = false;
					m_MoveEnable = true;
				}

			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Uses the same seat boxes as CheckMouthPos, checked as seat 3, 2, 1: x in (-0.9, -0.6),
	/// (-0.5, -0.2) and (-0.05, 0.3), y in (0.4, 0.7), all strict. On a free seat it stops the
	/// mouth coroutine, starts the serving clip and marks the seat busy. Example: a release at
	/// (-0.3, 0.5) serves seat 2; one at (-0.55, 0.5) lies between boxes and returns false.
	/// </summary>
	private bool CheckPos(Vector3 pos)
	{
		if (pos.x > -0.9f && pos.x < -0.6f && pos.y > 0.4f && pos.y < 0.7f)
		{
			if (eatingPos.Contains(3))
				return false;
            if (MouthCor != null)
            {
                StopCoroutine(MouthCor);
            }
			// Starts the clip before the seat is added to eatingPos; for drinks, PlayCharacterAnim
			// also moves the drink to the seat's drinking spot.
			PlayCharacterAnim(3, cakeType);
            eatingPos.Add(3);
			return true;
		}
		else if (pos.x > -0.5f && pos.x < -0.2f && pos.y > 0.4f && pos.y < 0.7f)
		{
			if (eatingPos.Contains(2))
				return false;
            if (MouthCor != null)
            {
                StopCoroutine(MouthCor);
            }
			PlayCharacterAnim(2, cakeType);
            eatingPos.Add(2);
			return true;
		}
		else if (pos.x > -0.05f && pos.x < 0.3f && pos.y > 0.4f && pos.y < 0.7f)
		{
			if (eatingPos.Contains(1))
				return false;
            if (MouthCor != null)
            {
                StopCoroutine(MouthCor);
            }
			PlayCharacterAnim(1, cakeType);
			eatingPos.Add(1);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Hit test only; it sets curPosIndex. A busy seat or a position outside every box sets it to 0
	/// and returns false.
	/// </summary>
	private bool CheckMouthPos(Vector3 pos)
	{
		curPosIndex = 0;
		if (pos.x > -0.9f && pos.x < -0.6f && pos.y > 0.4f && pos.y < 0.7f)
		{
			if (eatingPos.Contains(3))
				return false;
			curPosIndex = 3;
			return true;
		}
		else if (pos.x > -0.5f && pos.x < -0.2f && pos.y > 0.4f && pos.y < 0.7f)
		{
			if (eatingPos.Contains(2))
				return false;
			curPosIndex = 2;
			return true;
		}
		else if (pos.x > -0.05f && pos.x < 0.3f && pos.y > 0.4f && pos.y < 0.7f)
		{
			if (eatingPos.Contains(1))
				return false;
			curPosIndex = 1;
			return true;
		}
		curPosIndex = 0;
		return false;
	}

	/// <summary>
	/// Opens the mouth, waits the length of the open clip, then switches to the hold clip unless it
	/// was stopped first.
	/// </summary>
	private IEnumerator PlayOpenandHoldMouth(CCCharacterAnimation charAnim)
	{
		charAnim.PlayAnimation(GameData.Instance.CA_Baby_EatOpenMouth);
		yield return new WaitForSeconds(charAnim.GetAnimatinClipLength(GameData.Instance.CA_Baby_EatOpenMouth));
		charAnim.PlayAnimation(GameData.Instance.CA_Baby_EatHoldMouth);
	}

	/// <summary>
	/// Swaps the held cake for a clone that shrinks to zero while flying to the character's mouth
	/// bone over 0.15 s, then is destroyed; the original is only deactivated.
	/// </summary>
	private IEnumerator EatCake()
	{
        GameObject newObj = Instantiate(obj);
        newObj.name = obj.name;
        newObj.tag = obj.tag;
        newObj.transform.position = obj.transform.position;
        newObj.transform.rotation = obj.transform.rotation;
        newObj.transform.SetParent(obj.transform.parent);
        obj.SetActive(false);
        obj = null;
        CCAction.ScaleTo(newObj, Vector3.zero, 0.15f, LeanTweenType.linear);
		// Uses curPosIndex as it is when the coroutine starts, since this line runs before the
		// first yield.
		CCCharacterBoneControl bone = PartyData.Instance.charAnimList[curPosIndex].GetComponentInChildren<CCCharacterBoneControl>();
        CCAction.Move(newObj, bone.Mouth.transform.position, 0.15f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.15f);
        Destroy(newObj);
    }

    /// <summary>
    /// Hands the drink to a DrinkSelfAction along with its pickup position and releases it from the
    /// drag. After the drink clip's length it frees the seat and counts the serving.
    /// </summary>
    private IEnumerator Drink(int index, CCAnimationData animData) {
        DrinkSelfAction drinkAction = obj.AddComponent<DrinkSelfAction>();
        drinkAction.oriPos = start;
        obj = null;
        yield return new WaitForSeconds(PartyData.Instance.charAnimList[index].GetAnimatinClipLength(animData));
        eatingPos.Remove(index);
        eatCakes++;
        // Equality means the step fires once, on the twelfth serving.
        if (eatCakes == 12)
        {
            sceneManager.StepControl();
        }
        m_MoveEnable = true;
    }

	/// <summary>
	/// Chooses the clip by a substring of the character object's name (baby, kitty, puppy, bunny).
	/// Eating waits for the baby clip of the chosen flavour, whichever character plays; drinking
	/// waits for the character's own drink clip.
	/// </summary>
	private void PlayCharacterAnim(int index, CurCakeType type)
	{
		if (type == CurCakeType.Drink)
		{
            // Moves the drink before Drink() clears obj.
            DrinkPos();
            if (PartyData.Instance.charAnimList[index].name.Contains("baby")) {
                PartyData.Instance.charAnimList[index].PlayAnimation(GameData.Instance.CA_Baby_Drink);
                StartCoroutine(Drink(index, GameData.Instance.CA_Baby_Drink));
            }
            if (PartyData.Instance.charAnimList[index].name.Contains("kitty")) {
                PartyData.Instance.charAnimList[index].PlayAnimation(GameData.Instance.CA_Kitty_Drink);
                StartCoroutine(Drink(index, GameData.Instance.CA_Kitty_Drink));
            }
            if (PartyData.Instance.charAnimList[index].name.Contains("puppy")) {
                PartyData.Instance.charAnimList[index].PlayAnimation(GameData.Instance.CA_Puppy_Drink);
                StartCoroutine(Drink(index, GameData.Instance.CA_Puppy_Drink));
            }
            if (PartyData.Instance.charAnimList[index].name.Contains("bunny")) {
                PartyData.Instance.charAnimList[index].PlayAnimation(GameData.Instance.CA_Bunny_Drink);
                StartCoroutine(Drink(index, GameData.Instance.CA_Bunny_Drink));
            }
		}
		else
		{
			// The flavour string must match EatAnim's values exactly, including the spelling
			// BlackPapper.
			string str = EatAnim();
			if (str == "Eat") {
				if (PartyData.Instance.charAnimList[index].name.Contains("baby"))
					PartyData.Instance.charAnimList[index].PlayAnimation (GameData.Instance.CA_Baby_Eat);
				if (PartyData.Instance.charAnimList[index].name.Contains("kitty"))
					PartyData.Instance.charAnimList[index].PlayAnimation (GameData.Instance.CA_Kitty_Eat);
				if (PartyData.Instance.charAnimList[index].name.Contains("bunny"))
					PartyData.Instance.charAnimList[index].PlayAnimation (GameData.Instance.CA_Bunny_Eat);
				if (PartyData.Instance.charAnimList[index].name.Contains("puppy"))
					PartyData.Instance.charAnimList[index].PlayAnimation (GameData.Instance.CA_Puppy_Eat);
				StartCoroutine (WaitforEatFinish (index, GameData.Instance.CA_Baby_Eat));
			} else if (str == "BlackPapper") {
				if (PartyData.Instance.charAnimList[index].name.Contains("baby"))
					PartyData.Instance.charAnimList[index].PlayAnimation (GameData.Instance.CA_Baby_EatBlackpepper);
				if (PartyData.Instance.charAnimList[index].name.Contains("kitty"))
					PartyData.Instance.charAnimList[index].PlayAnimation (GameData.Instance.CA_Kitty_EatBlackpepper);
				if (PartyData.Instance.charAnimList[index].name.Contains("bunny"))
					PartyData.Instance.charAnimList[index].PlayAnimation (GameData.Instance.CA_Bunny_EatBlackpepper);
				if (PartyData.Instance.charAnimList[index].name.Contains("puppy"))
					PartyData.Instance.charAnimList[index].PlayAnimation (GameData.Instance.CA_Puppy_EatBlackpepper);
				StartCoroutine (WaitforEatFinish (index, GameData.Instance.CA_Baby_EatBlackpepper));
			} else if (str == "Lemon") {
				if (PartyData.Instance.charAnimList[index].name.Contains("baby"))
					PartyData.Instance.charAnimList[index].PlayAnimation (GameData.Instance.CA_Baby_EatLemon);
				if (PartyData.Instance.charAnimList[index].name.Contains("kitty"))
					PartyData.Instance.charAnimList[index].PlayAnimation (GameData.Instance.CA_Kitty_EatLemon);
				if (PartyData.Instance.charAnimList[index].name.Contains("bunny"))
					PartyData.Instance.charAnimList[index].PlayAnimation (GameData.Instance.CA_Bunny_EatLemon);
				if (PartyData.Instance.charAnimList[index].name.Contains("puppy"))
					PartyData.Instance.charAnimList[index].PlayAnimation (GameData.Instance.CA_Puppy_EatLemon);
				StartCoroutine (WaitforEatFinish (index, GameData.Instance.CA_Baby_EatLemon));
			} else if (str == "Chili") {
				if (PartyData.Instance.charAnimList[index].name.Contains("baby"))
					PartyData.Instance.charAnimList[index].PlayAnimation (GameData.Instance.CA_Baby_EatChili);
				if (PartyData.Instance.charAnimList[index].name.Contains("kitty"))
					PartyData.Instance.charAnimList[index].PlayAnimation (GameData.Instance.CA_Kitty_EatChili);
				if (PartyData.Instance.charAnimList[index].name.Contains("bunny"))
					PartyData.Instance.charAnimList[index].PlayAnimation (GameData.Instance.CA_Bunny_EatChili);
				if (PartyData.Instance.charAnimList[index].name.Contains("puppy"))
					PartyData.Instance.charAnimList[index].PlayAnimation (GameData.Instance.CA_Puppy_EatChili);
				StartCoroutine (WaitforEatFinish (index, GameData.Instance.CA_Baby_EatChili));
			} 
		}
	}

	/// <summary>
	/// Collects each flavour tag once from the food and its children (GetComponentsInChildren
	/// includes the root), then picks one at random; with none found it returns Eat. Example: two
	/// Chili toppings and one Lemon give [Chili, Lemon], and Range(0, 2) returns 0 or 1, each about
	/// half the time.
	/// </summary>
	private string EatAnim() {
		List<string> list = new List<string>();
		Transform[] trans = obj.GetComponentsInChildren<Transform>();
		int r = 0;
		for (int i = 0; i < trans.Length; i++) {
			if (trans[i].tag == "BlackPepper" && !list.Contains("BlackPapper")) {
				list.Add("BlackPapper");
			}
			if (trans[i].tag == "Chili" && !list.Contains("Chili")) {
				list.Add("Chili");
			}
			if (trans[i].tag == "Lemon" && !list.Contains("Lemon")) {
				list.Add("Lemon");
			}
		}
		if (list != null) {
			// Integer Range excludes the upper bound; on an empty list it returns 0, but that
			// index is not used.
			r = UnityEngine.Random.Range(0, list.Count);
		}
		if (list.Count == 0) {
			return "Eat";
		}
		return list[r];
	}
		
	/// <summary>
	/// Frees the seat and counts the serving once the clip has had time to finish; same tail as
	/// Drink().
	/// </summary>
	private IEnumerator WaitforEatFinish(int index, CCAnimationData animData)
	{
		yield return new WaitForSeconds(PartyData.Instance.charAnimList[index].GetAnimatinClipLength(animData));
		eatingPos.Remove(index);
		eatCakes++;
		if (eatCakes == 12)
		{
			sceneManager.StepControl();
		}
		m_MoveEnable = true;
	}
		
    /// <summary>
    /// Fixed drinking spot in front of each seat at z = 1.24; seat 0 leaves the drink where it is.
    /// </summary>
    private void DrinkPos() {
        if (curPosIndex == 1) {
            obj.transform.position = new Vector3(0.11f, 0.3475f, 1.24f);
        }
        if (curPosIndex == 2) {
            obj.transform.position = new Vector3(-0.32f, 0.3475f, 1.24f);
        }
        if (curPosIndex == 3) {
            obj.transform.position = new Vector3(-0.7783f, 0.3475f, 1.24f);
        }
    }

	/// <summary>
	/// Stores the first child Animation whose name contains cake_drinkstraw; if none is found,
	/// curDrinkStraw keeps its old value.
	/// </summary>
	private void GetStraw(GameObject drink) {
		Animation[] ani = drink.GetComponentsInChildren<Animation>();
		for (int i = 0; i < ani.Length; i++) {
			if (ani[i].name.Contains("cake_drinkstraw")) {
				curDrinkStraw = ani[i];
                return;
            }
		}
	}

	/// <summary>
	/// Maps the character's ID to the lowercase name used in the name checks above; other IDs give
	/// an empty string.
	/// </summary>
	private string CheckAnimal(int index) {
		GameCharacterID id = PartyData.Instance.charAnimList[index].GetComponent<CCCharacterControl>().CharacterID;
		string str = string.Empty;
		switch (id) {
		case GameCharacterID.Baby:
			str = "baby";
			break;
		case GameCharacterID.Bunny:
			str = "bunny";
			break;
		case GameCharacterID.Puppy:
			str = "puppy";
			break;
		case GameCharacterID.Kitty:
			str = "kitty";
			break;
		default:
			break;
		}
		return str;
	}
}
