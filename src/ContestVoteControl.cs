/*
 * Runs the dessert contest voting round: Play drops the title, then CoroutinePlay moves the
 * camera, shows the player's cake and a tip dialog, raises the progress bar and serves the first
 * pair of random desserts on two plates. Each vote goes to OnVote, which rolls two scores that add
 * to 100 and marks one progress step. HideButton then either ends the round through the
 * next-button signal or swaps in a new pair via HideCake and ShowButton. SkipSteps and End cut the
 * round short, and SkipSteps waits on the cakeIsHide and barIsFilled flags set by HideCake and
 * FillTheProgressBar. The Cake region builds each dessert at runtime from randomly numbered prefab
 * paths.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;


public class ContestVoteControl : TabTale.GameView
{
    [SerializeField] VoteButton m_Vote_Left;
    [SerializeField] VoteButton m_Vote_Right;

    [SerializeField] VoteProcessControl m_ProcessControl;

    [SerializeField] GameObject m_Selecte;
    [SerializeField] ContestPlayVS m_VS;

    [SerializeField] ContestPlayTip m_tip;

    [SerializeField] GameObject m_Table;
    [SerializeField] GameObject m_Tittle;

    [SerializeField] GameObject m_PlateLeft;
    [SerializeField] GameObject m_PlateRight;

    /// <summary>
    /// Camera destination used by CoroutinePlay.
    /// </summary>
    [SerializeField] Transform m_CameraVote;

    /// <summary>
    /// Current pair of desserts, created in ShowCake, parented to the plates, and destroyed by
    /// HideCake or End.
    /// </summary>
    private GameObject m_Cake_Left;
    private GameObject m_Cake_Right;

    [Inject]
    public NextButtonStateSingal m_NextSingal { get; set; }

    [Inject]
    public GameData gameData { get; set; }

    public GameObject nextButton;

    public GameObject playerCake;

    /// <summary>
    /// Plate path points for the left side; ShowCake and HideCake negate x for the right, so the
    /// right plate travels from x -2.809 through -1.07 to -0.66.
    /// </summary>
    private Vector3 pos_center = new Vector3(0, 0.946f, 0);
    private Vector3 pos_start  = new Vector3(2.809f, 0.946f, 0);
    private Vector3 pos_middle = new Vector3(1.07f, 0.946f, 0);
    private Vector3 pos_end    = new Vector3(0.66f, 0.946f, 0);

    /// <summary>
    /// Completion flags polled by SkipSteps; HideCake and FillTheProgressBar clear them on entry
    /// and set them when done.
    /// </summary>
    private bool cakeIsHide;
    private bool barIsFilled;

    List<bool> brithdayCakeTypes = new List<bool>();

    /// <summary>
    /// Colour choice shared by the four glasses of one drink group: 0 keeps the prefab material, 1
    /// is green and 2 is yellow; GetModelByCategoryIndex sets it before calling GetRandomDrinks.
    /// </summary>
    private int curDrinkColor;

    protected override void OnRegister()
    {
        base.OnRegister();

        // Parks the vote buttons at local x -770 and 770, and the plates 10 units left and right
        // of the world origin, away from the ±2.809 start points that ShowCake uses.
        Vector3 pPos;
        pPos = m_Vote_Left.transform.localPosition;
        pPos.x = -770f;
        m_Vote_Left.transform.localPosition = pPos;

        pPos = m_Vote_Right.transform.localPosition;
        pPos.x = 770f;
        m_Vote_Right.transform.localPosition = pPos;

        m_Selecte.SetActive(false);

        m_PlateLeft.transform.position  = Vector3.left * 10f;
        m_PlateRight.transform.position = Vector3.right * 10f;
    }

    private void Start()
    {
        // The next button starts at zero scale and only appears at the end of CoroutinePlay.
        nextButton.transform.localScale = Vector3.zero;
    }

    [Inject]
    public GameRecordStateModel m_Record { get; set; }

    public void Play()
    {
        // The callback is hooked before Init so that both buttons send their clicks to OnVote.
        m_Vote_Left.onVote = OnVote;
        m_Vote_Right.onVote = OnVote;

        // The title drops from local y 450 to -79 over 0.4 s.
        m_Tittle.transform.localPosition = Vector3.up * 450f;
        LeanTween.moveLocalY(m_Tittle, -79f, 0.4f);

        HideSelecte();

        m_Vote_Left.Init();
        m_Vote_Right.Init();

        // The object is activated first because Unity will not start a coroutine on an inactive
        // object.
        gameObject.SetActive(true);
        StartCoroutine(CoroutinePlay());

        if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow2)
        {
            CCFlurry.setFlurry("First_Time_Flow_5_Contest_Voting Start");
        }

        CCFlurry.setFlurry("Contest_Voting Start");
    }

    // 显示 标签框 显示 甜品
    IEnumerator CoroutinePlay()
    {
        // Each step is awaited in order: camera move, player cake entry, tip, cake exit, progress
        // bar, first pair, and then the next button.
        yield return CCTool.MoveGameobject(Camera.main.gameObject, m_CameraVote, 1f);
         
        GameObject pPlayerCake = GetPlayersCake();
        Vector3 pStartPos = pos_start;

        pPlayerCake.SetActive(true);
        // The player's cake enters from x 2.809 to the centre at 2.5x scale; the 0.9 s wait covers
        // the 0.8 s tween.
        pPlayerCake.transform.localScale = Vector3.one * 2.5f;
        pPlayerCake.transform.position = pStartPos;

        LeanTween.move(pPlayerCake, pos_center, 0.8f).setEase(LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(0.9f);

        yield return m_tip.ShowDialog();

        // Flipping x sends the cake out the opposite side, to x -2.809.
        pStartPos.x *= -1f;

        LeanTween.move(pPlayerCake, pStartPos, 0.8f).setEase(LeanTweenType.easeInQuad);
        yield return new WaitForSeconds(0.9f);

        yield return m_ProcessControl.Show();

        // ShowCake runs inside ShowButton, so the first dessert pair and the vote buttons appear
        // here.
        yield return StartCoroutine(ShowButton());
        yield return new WaitForSeconds(0.5f);
        nextButton.transform.localScale = Vector3.one;
    }

    private void OnVote(VoteButton button)
    {
        // A coin flip picks a lower or a higher band for the left score, and the right score is
        // 100 minus it; for example, left 45 gives right 55, so a left vote loses.
        int pScoreLeft = CCRandom.Bool ? CCRandom.Range(40, 50) : CCRandom.Range(51, 61);
        int pScoreRight = 100 - pScoreLeft;

        m_Vote_Left.ShowScore(pScoreLeft);
        m_Vote_Right.ShowScore(pScoreRight);

        // 显示 选中框
        if (button.ButtonID == GameButtonID.Contest_Vote_Left)
        {
            if (pScoreLeft > pScoreRight)
            {
                ShowSelecte(-250f);
                CCSound.Play(GameAudioType.Contest_Play_Win);
            }
			else
			{
                CCSound.Play(GameAudioType.Contest_Play_Lose);
			}
        }
        else
        {
            if (pScoreRight > pScoreLeft)
            {
                ShowSelecte(250f);
                CCSound.Play(GameAudioType.Contest_Play_Win);
            }
			else
			{
                CCSound.Play(GameAudioType.Contest_Play_Lose);
			}
        }

        // One progress step is added per vote; HideButton later reads the updated count.
        m_ProcessControl.AddFinished();

        StartCoroutine(HideButton());


    }

    // 隐藏按钮
    IEnumerator HideButton()
    {
        // The 1 s delay keeps the scores and the frame visible before everything is hidden.
        yield return new WaitForSeconds(1f);
        m_VS.Hide();
        m_Vote_Left.Hide();
        m_Vote_Right.Hide();
        HideSelecte();

        yield return new WaitForSeconds(0.8f);

        if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow2)
        {
            // m_FinishedCount is zero-based, so the first vote reports 1.
            CCFlurry.setContestVote("First_Time_Flow_6_Contest_Vote", m_ProcessControl.m_FinishedCount + 1);
        }

        CCFlurry.setContestVote("Contest_Vote", m_ProcessControl.m_FinishedCount + 1);

        // When the bar is full, the Next state is dispatched and the current pair stays on the
        // table; otherwise the old pair leaves before ShowCake serves a new one.
        if (m_ProcessControl.IsFinished)
        {
            m_NextSingal.Dispatch(NextButtonState.Next);
        }
        else
        {
            yield return HideCake();
            StartCoroutine(ShowButton());
        }
    }

    // 显示按钮
    IEnumerator ShowButton()
    {
        // New desserts start sliding in at once, and the buttons follow after 1 s.
        ShowCake();
        yield return new WaitForSeconds(1f);
        m_VS.Show();
        m_Vote_Left.Show();
        m_Vote_Right.Show();
    }

    void ShowSelecte(float x)
    {
        // x is -250 for the left button and 250 for the right; the frame pops from 3x down to
        // normal scale over 0.3 s.
        m_Selecte.transform.SetLocal_X(x);
        m_Selecte.SetActive(true);

        m_Selecte.transform.localScale = Vector3.one * 3f;
        CCAction.ScaleTo(m_Selecte, Vector3.one, 0.3f, LeanTweenType.easeOutBack);

    }

    void HideSelecte()
    {
        m_Selecte.SetActive(false);
    }

    void ShowCake()
    {
        Vector3 pStart = pos_start;
        Vector3 pMiddle = pos_middle;
        Vector3 pEnd = pos_end;

        // The dessert is moved to the plate's position before being parented, so it rides on the
        // plate along the path.
        m_Cake_Left = GetModelByCategoryIndex();
        m_Cake_Left.transform.position = pStart;
        m_PlateLeft.transform.position = pStart;
        m_Cake_Left.transform.SetParent(m_PlateLeft.transform);
        Vector3[] array_left = new Vector3[] { pStart, pMiddle, pEnd, pEnd };
       
        // Once the plate arrives, it gets a CCRotate spinning around Y at speed 60; HideCake
        // removes it.
        LeanTween.move(m_PlateLeft, array_left, 0.8f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(delegate() {
            CCRotate rotate = m_PlateLeft.AddComponent<CCRotate>();
            rotate.m_Rotate_Y = true;
            rotate.speed = 60f;
        });


        // Every point is mirrored across x for the right plate.
        pStart.x = -pStart.x;
        pMiddle.x = -pMiddle.x;
        pEnd.x = -pEnd.x;

        m_Cake_Right = GetModelByCategoryIndex();
        m_Cake_Right.transform.position = pStart;
        m_PlateRight.transform.position = pStart;
        m_Cake_Right.transform.SetParent(m_PlateRight.transform);
        Vector3[] array_right = new Vector3[] { pStart, pMiddle, pEnd, pEnd };
        LeanTween.move(m_PlateRight, array_right, 0.8f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(delegate() {
            CCRotate rotate = m_PlateRight.AddComponent<CCRotate>();
            rotate.m_Rotate_Y = true;
            rotate.speed = 60f;
        });
    }

    IEnumerator HideCake()
    {
        // The flag is cleared first so SkipSteps never sees a true value left by an earlier run.
        // StartCoroutine runs this code up to the first yield before the SkipSteps loop checks the
        // flag.
        cakeIsHide = false;

        Vector3 pStart = pos_start;
        Vector3 pMiddle = pos_middle;
        Vector3 pEnd = pos_end;
        // The path is reversed, running from the end point back out to the start point.
        Vector3[] array_left = new Vector3[] { pEnd, pMiddle, pStart, pStart };

        CCAction.Move(m_PlateLeft, array_left, 0.8f, LeanTweenType.easeInOutCubic);

        CCRotate pRotate = m_PlateLeft.GetComponent<CCRotate>();
        if (pRotate != null)
        {
            GameObject.Destroy(pRotate);
        }




        pStart.x = -pStart.x;
        pMiddle.x = -pMiddle.x;
        pEnd.x = -pEnd.x;

        Vector3[] array_right = new Vector3[] { pEnd, pMiddle, pStart, pStart };

        CCAction.Move(m_PlateRight, array_right, 0.8f, LeanTweenType.easeInOutCubic);


        pRotate = m_PlateRight.GetComponent<CCRotate>();
        if (pRotate != null)
        {
            GameObject.Destroy(pRotate);
        }

        // The wait matches the 0.8 s move, so the desserts are destroyed only after they leave the
        // table.
        yield return new WaitForSeconds(0.8f);

        GameObject.Destroy(m_Cake_Left);
        GameObject.Destroy(m_Cake_Right);

        cakeIsHide = true;
    }

    public IEnumerator SkipSteps()
    {
        // Stops this component's play, vote and swap coroutines so none of them brings buttons or
        // desserts back.
        StopAllCoroutines();

        m_VS.Hide();
        m_Vote_Left.Hide();
        m_Vote_Right.Hide();
        HideSelecte();

        // The bar fill and the dessert removal run together, and the loop below checks every frame
        // until both flags are set.
        StartCoroutine(FillTheProgressBar());
        StartCoroutine(HideCake());

        while (cakeIsHide == false || barIsFilled == false)
        {
            yield return new WaitForEndOfFrame();
        }
        // Plates and table are hidden only after both coroutines have finished.
        m_PlateLeft.SetActive(false);
        m_PlateRight.SetActive(false);
        m_Table.SetActive(false);

        yield return new WaitForSeconds(0.1f);
    }

    IEnumerator FillTheProgressBar()
    {
        barIsFilled = false;
        // One step is added every 0.2 s until the bar is full; for example, with five items and
        // two votes cast (count 1), three more steps run.
        while (!m_ProcessControl.IsFinished)
        {
            m_ProcessControl.AddFinished();
            yield return new WaitForSeconds(0.2f);
        }
        // The bar slides down to local y -510 before the flag is set.
        yield return StartCoroutine(m_ProcessControl.Hide());
        barIsFilled = true;
    }

    public void End()
    {
        // Either dessert may be null if no pair has been served yet.
        if (m_Cake_Left != null)
        {
            GameObject.Destroy(m_Cake_Left);
        }

        if (m_Cake_Right != null)
        {
            GameObject.Destroy(m_Cake_Right);
        }

        m_PlateLeft.SetActive(false);
        m_PlateRight.SetActive(false);
        m_Table.SetActive(false);

        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    #region Cake

    public GameObject GetPlayersCake()
    {
        // Uses the cake from gameData when it returns one; otherwise it builds a random dessert.
        GameObject pPlayerCake = gameData.getVoteCake();

        if (pPlayerCake == null)
        {
            pPlayerCake = GetModelByCategoryIndex();
        }

        return pPlayerCake;
    }

    public GameObject GetModelByCategoryIndex()
    {
        // Unity's integer Range excludes the maximum, so this picks one of the four categories, 0
        // to 3.
        int pCategoryIndex = UnityEngine.Random.Range(0, 4);

        switch (pCategoryIndex)
        {
            case 0: // 生日蛋糕
                {
                    return GetRandomBirthdayCake();
                }
            case 1: // 婚礼蛋糕
                {
                    return GetRandomWeddingCake();
                }
            case 2: // cupcake
                {
                    // Four cupcakes sit on the corners of a square at ±0.16 local x and z, and the
                    // group is turned -25 degrees about Y.
                    GameObject pParent = new GameObject("CupCakes");

                    GameObject pCupcake = GetRandomCupCake();
                    pCupcake.transform.SetParent(pParent.transform);
                    pCupcake.transform.localPosition = new Vector3(-0.16f,0, 0.16f);


                    pCupcake = GetRandomCupCake();
                    pCupcake.transform.SetParent(pParent.transform);
                    pCupcake.transform.localPosition = new Vector3(-0.16f, 0, -0.16f);


                    pCupcake = GetRandomCupCake();
                    pCupcake.transform.SetParent(pParent.transform);
                    pCupcake.transform.localPosition = new Vector3(0.16f, 0, 0.16f); 
                    

                    pCupcake = GetRandomCupCake();
                    pCupcake.transform.SetParent(pParent.transform);
                    pCupcake.transform.localPosition = new Vector3(0.16f, 0, -0.16f);


                    pParent.transform.localEulerAngles = Vector3.down * 25;
                    return pParent;
                }
            case 3: //饮品类
                {
                    // The colour is picked once so that all four glasses share it.
                    curDrinkColor = UnityEngine.Random.Range(0, 3);

                    // Uses the same square layout as the cupcakes, but at ±0.13.
                    GameObject pParent = new GameObject("Drinks");

                    GameObject pCupcake = GetRandomDrinks();
                    pCupcake.transform.SetParent(pParent.transform);
                    pCupcake.transform.localPosition = new Vector3(-0.13f, 0, 0.13f);

                    pCupcake = GetRandomDrinks();
                    pCupcake.transform.SetParent(pParent.transform);
                    pCupcake.transform.localPosition = new Vector3(-0.13f, 0, -0.13f);


                    pCupcake = GetRandomDrinks();
                    pCupcake.transform.SetParent(pParent.transform);
                    pCupcake.transform.localPosition = new Vector3(0.13f, 0, 0.13f);


                    pCupcake = GetRandomDrinks();
                    pCupcake.transform.SetParent(pParent.transform);
                    pCupcake.transform.localPosition = new Vector3(0.13f, 0, -0.13f);


                    pParent.transform.localEulerAngles = Vector3.down * 25;
                    return pParent;
                }
        }

        return GetRandomBirthdayCake();
    }


    /// <summary>
    /// 随机生日蛋糕
    /// </summary>
    GameObject GetRandomBirthdayCake()
    {
        // Type 0 builds a princess cake with one of six toppers. Type 1 builds a birthday cake
        // with one of seven toppers plus one of six top creams; for example, type 1 with topper 3
        // loads cake_top/birthday_decoration_topper_003.
        int pCakeType = UnityEngine.Random.Range(0, 2);
        string pParentName = pCakeType == 0 ? "PrincessCakeParent" : "NormalBirCakeParent";
        GameObject pParent = new GameObject(pParentName);

        string pPrefabPath = pCakeType == 0 ? "vote_cake/princess_cake_001" : "vote_cake/birthday_cake_001";
        GameObject pCake = CCLoad.LoadGameObject(pPrefabPath, pParent.transform, true);
        pCake.transform.localPosition = Vector3.zero;

        int pTopperIndex = pCakeType == 0 ? UnityEngine.Random.Range(1, 7) : UnityEngine.Random.Range(1, 8);
        pPrefabPath = pCakeType == 0 ? "princesscake_decoration_topper_00" : "birthday_decoration_topper_00";
        pPrefabPath = "cake_top/" + pPrefabPath + pTopperIndex.ToString();
        pCake = CCLoad.LoadGameObject(pPrefabPath, pParent.transform, true);

        if (pCakeType != 0)
        {
            pPrefabPath = "cake_topcream/birthday_topcream_00" + UnityEngine.Random.Range(1, 7).ToString();
            pCake = CCLoad.LoadGameObject(pPrefabPath, pParent.transform, true);
        }

        return pParent;
    }


    /// <summary>
    /// 随机婚礼蛋糕
    /// </summary>
    GameObject GetRandomWeddingCake()
    {
        GameObject pParent = new GameObject("WeddingCakeParent");

        GameObject pCake = CCLoad.LoadGameObject("vote_cake/cakedesign_cake_001", pParent.transform, true);
        pCake.transform.localPosition = Vector3.zero;

        string pPrefabPath = "cake_top/wedding_decoration_topper_00" + UnityEngine.Random.Range(1, 7).ToString();
        pCake = CCLoad.LoadGameObject(pPrefabPath, pParent.transform, true);

        // Each of the three layers gets a ribbon independently, about half the time, with the
        // ribbon type fixed at 1 and one of seven variants; for example, layer 2 with variant 4
        // loads ribbon_001_004_002.
        for (int pLayer = 1; pLayer < 4; pLayer++)
        {
            if (UnityEngine.Random.value > 0.5f)
            {
                int pRibbonType = 1;
                pPrefabPath = "ribbon_00" + pRibbonType.ToString() + "_00" + UnityEngine.Random.Range(1, 8).ToString() + "_00" + pLayer.ToString();
                pCake = CCLoad.LoadGameObject(pPrefabPath, pParent.transform, true);
            }
        }

        return pParent;
    }

    /// <summary>
    /// 随机Cupcake
    /// </summary>
    GameObject GetRandomCupCake()
    { 
        GameObject pParent = new GameObject("CupCakeParent");

        // Picks a cake body from 1 to 6. The frosting index, from 1 to 8, then picks the frosting
        // prefab and drives gameData's lookups for the topper's position and rotation and the
        // decoration's name and position.
        string pPrefabPath = "cupcake/cake@oven_cupcake_cake_0" + UnityEngine.Random.Range(1, 7).ToString();
        GameObject pCupCake = CCLoad.LoadGameObject(pPrefabPath, pParent.transform, true);
        pCupCake.transform.localPosition = Vector3.zero;

        int pFrostingIndex = UnityEngine.Random.Range(1, 9);
        pPrefabPath = "cupcake_frosting/papercup_cream_00" + pFrostingIndex.ToString() + "_00" + UnityEngine.Random.Range(1, 7).ToString();
        GameObject pCup1 = CCLoad.LoadGameObject(pPrefabPath, pParent.transform, true);

        // D3 pads the topper pick (1 to 14) to three digits, so 7 becomes Papercup_decoration_007.
        pPrefabPath = string.Format("cupcake_top/Papercup_decoration_{0:D3}", UnityEngine.Random.Range(1, 15));
        GameObject pCup = CCLoad.LoadGameObject(pPrefabPath, pParent.transform, true);
        pCup.transform.localPosition = gameData.getTopLocalPos(pFrostingIndex);
        pCup.transform.localEulerAngles = gameData.getTopLocalRotation(pFrostingIndex);

        pPrefabPath = gameData.GetCupCakeDecorationName(pFrostingIndex, UnityEngine.Random.Range(1, 7));
        pCup = CCLoad.LoadGameObject(pPrefabPath, pParent.transform, true);
        pCup.transform.localPosition = gameData.getDecoration3dLocalPos(pFrostingIndex);

        pPrefabPath = "vote_papercup_coasters_001";
        pCup = CCLoad.LoadGameObject(pPrefabPath, pParent.transform, true);
        pCup.transform.localPosition = Vector3.up * 0.003f;

        // The whole cupcake is scaled 2.5x inside its group.
        pParent.transform.localScale = Vector3.one * 2.5f;

        return pParent;
    }

    /// <summary>
    /// 随机饮品
    /// </summary>
    GameObject GetRandomDrinks()
    {    
        GameObject pParent = new GameObject("DrinkParent");


        string pPrefabPath = "drink/glass_001_0" + UnityEngine.Random.Range(1, 7).ToString(); 

        GameObject pGlass = CCLoad.LoadGameObject(pPrefabPath, pParent.transform, true);
        pGlass.transform.localPosition = Vector3.up * 0.001f;
        pGlass.transform.localScale = Vector3.one;

        CakeCupcakePourItem pItem = pGlass.GetComponent<CakeCupcakePourItem>();
        if (pItem != null)
        {
            GameObject.Destroy(pItem);
        }

        // Colour 0 keeps the prefab material; 1 loads green and 2 loads yellow as the shared
        // material of the first child's renderer.
        if (curDrinkColor > 0)
        {          
            string pMatPath = curDrinkColor > 1? "mat_yellow/juice_001_yellow":"mat_green/juice_001_green";         
            pGlass.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial = Resources.Load<Material>(pMatPath);
        }
        int pFrostingIndex = UnityEngine.Random.Range(1, 9);
        pPrefabPath = "cupcake_frosting/papercup_cream_00" + pFrostingIndex.ToString() + "_00" + UnityEngine.Random.Range(1, 7).ToString();
        // Frosting, topper, decoration and straw hang under the glass's glassCollider child and
        // use the same frosting-indexed gameData placement as cupcakes; only the coaster goes on
        // the parent.
        GameObject pFrosting = CCLoad.LoadGameObject(pPrefabPath, pGlass.transform.FindChild("glassCollider"), true);

        pPrefabPath = string.Format("cupcake_top/Papercup_decoration_{0:D3}", UnityEngine.Random.Range(1, 15));
        GameObject pCup = CCLoad.LoadGameObject(pPrefabPath, pGlass.transform.FindChild("glassCollider"), true);
        pCup.transform.localPosition = gameData.getTopLocalPos(pFrostingIndex);
        pCup.transform.localEulerAngles = gameData.getTopLocalRotation(pFrostingIndex);

        pPrefabPath = gameData.GetCupCakeDecorationName(pFrostingIndex, UnityEngine.Random.Range(1, 7));
        pCup = CCLoad.LoadGameObject(pPrefabPath, pGlass.transform.FindChild("glassCollider"), true);
        pCup.transform.localPosition = gameData.getDecoration3dLocalPos(pFrostingIndex);


        pPrefabPath = "drink_straw/cake_drinkstraw_00" + UnityEngine.Random.Range(1, 7).ToString();
        pCup = CCLoad.LoadGameObject(pPrefabPath, pGlass.transform.FindChild("glassCollider"), true);
        pCup.transform.localPosition = Vector3.zero;
        pCup.transform.localScale = Vector3.one;

        // Picks coaster variant 1 to 4.
        pPrefabPath = "vote_glass_coasters_00" + UnityEngine.Random.Range(1, 5).ToString();
        pCup = CCLoad.LoadGameObject(pPrefabPath, pParent.transform, true);
        pCup.transform.localPosition = Vector3.up * 0.003f;

        pParent.transform.localScale = Vector3.one * 2.5f;

        return pParent;
    }

    #endregion

}
