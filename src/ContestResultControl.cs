/*
 * Shows the contest result. Play reparents three cake models onto the score panels, sizes them for
 * the voted scene and reveals the panels, then ShowScore picks a place by weighted chance, counts
 * up the scores in rank order, opens the gift popup for that place and reports the outcome.
 * GetWinList puts the middle panel at that place and IsPlayerWin treats place 0 as a win.
 * mVoteCakeTime grows after each finished round, which lowers the next first-place chance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using System;
using TabTale.Zenmenia;

public class ContestResultControl : GameView {

    [SerializeField]
    private ContestScoreControl m_Score_Left;
    [SerializeField]
    private ContestScoreControl m_Score_Middle;
    [SerializeField]
    private ContestScoreControl m_Score_Right;


    public GameObject leftModel, rightModel, middleModel;

    /// <summary>
    /// The middle panel's place: 0 first, 1 second, 2 third; set by ShowScore.
    /// </summary>
    int m_SelectedInex;
    #region TabTale Method

    [Inject]
    public NextButtonStateSingal m_NextSingal { get; set; }
	
	[Inject]
	public GameData gameData {get;set;}

    public void Play()
    {
        #region 移动SceneID 模型到 面板中
        leftModel.transform.SetParent(m_Score_Left.transform);
        leftModel.transform.localPosition = new Vector3(0f, 0.11f, 0.027f);
        middleModel.SetActive(true);
        middleModel.transform.SetParent(m_Score_Middle.transform);
        middleModel.transform.localPosition = new Vector3(0f, 0.107f, 0.027f);
        middleModel.transform.localScale = Vector3.one * 0.25f;
        rightModel.transform.SetParent(m_Score_Right.transform);
        rightModel.transform.localPosition = new Vector3(0f, 0.11f, 0.027f);
        #endregion
        gameObject.SetActive(true);
        // Only the two cake scenes rescale the side models; other scenes keep their current scale.
        switch (gameData.voteSelectScene)
        {
            case GameSceneID.BirthdayCake:
                leftModel.transform.localScale = Vector3.one * 0.09f;
                rightModel.transform.localScale = Vector3.one * 0.09f;
                break;
            case GameSceneID.WeddingCake:
                leftModel.transform.localScale = Vector3.one * 0.09f;
                rightModel.transform.localScale = Vector3.one * 0.09f;
                break;
            case GameSceneID.CupCake:
                break;
            case GameSceneID.Drinks:
                break;
        }
        StartCoroutine(CoroutinePlay());
    }
    IEnumerator CoroutinePlay()
    {
        StartCoroutine(m_Score_Left.Show());
        StartCoroutine(m_Score_Middle.Show());
        // All three panels start together, but only the right panel's Show is awaited before
        // scoring begins.
        yield return StartCoroutine(m_Score_Right.Show());
        StartCoroutine(ShowScore());
    }

    [Inject]
    public GameRecordStateModel m_Record { get; set; }
    IEnumerator ShowScore()
    {
		// The first-place chance drops by 0.2 per earlier vote down to 0, second takes the rest of
		// 0.8, and third stays at 0.2. Example: mVoteCakeTime 0 gives weights 40, 40, 20; 1 gives
		// 20, 60, 20; 2 or more gives 0, 80, 20.
		float tFirst = Mathf.Max(0, 0.4f - 0.2f * gameData.mVoteCakeTime);
		float tScend = 0.8f - tFirst;
		float tThird = 0.2f;
		Debug.LogError("tFirst is : " + tFirst);
		Debug.LogError("tScend is : " + tScend);
		Debug.LogError("tThird is : " + tThird);
		// In the first-time flow the weights become 100, 0, 0, which forces first place.
		if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow2)
		{
			tFirst = 1.0f;
			tScend = 0;
			tThird = 0;
		}
		int[] scoreWeight = new int[] { (int)(tFirst * 100), (int)(tScend * 100), (int)(tThird * 100) };
		m_SelectedInex = CCTool.RandomByWeight(scoreWeight);
        // First is at least 900, second at most 840, and third 10 to 50 below second, so the shown
        // order is first > second > third.
        int FirstScore = CCRandom.Range(900, 1100);
        int SecondScore = CCRandom.Range(700, 840);
        int ThirdScore = SecondScore - CCRandom.Range(10, 50);
        
        // winList holds the panels for first, second and third place, in that order.
        List<ContestScoreControl> winList = GetWinList();
        CCSound.Play(gameObject, GameAudioType.Contest_Result_Score, true);
        // All three count up together, but only the winner's PlayScore is awaited before the sound
        // stops.
        StartCoroutine(winList[2].PlayScore(ThirdScore, 3));
        StartCoroutine(winList[1].PlayScore(SecondScore, 2));
        yield return winList[0].PlayScore(FirstScore, 1);
        CCSound.Stop(gameObject);
        CCSound.Play(GameAudioType.Contest_Result_ScoreEnd);
        winList[0].UpdateTexture();
        winList[1].UpdateTexture();
        winList[2].UpdateTexture();
        yield return new WaitForSeconds(1);
        #region mainController FlyObject
        GameObject pParent = new GameObject("GiftParent");
        pParent.transform.localPosition = new Vector3(-0.070f, 0.720f, 0.000f);
        pParent.transform.localScale = Vector3.one * 3f;
        ShowGiftPopupManager.Create(m_SelectedInex);
        #endregion
        if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow2)
        {
            CCFlurry.setFlurry("First_Time_Flow_6_Contest_Vote_Results");
        }

        CCFlurry.setContestVoteResults("Contest_Vote_Results", IsPlayerWin());
		// Incremented only at the end of a full run, so an interrupted round leaves the next
		// first-place chance unchanged.
		gameData.mVoteCakeTime++;
    }

    bool IsPlayerWin()
    {
        return m_SelectedInex == 0;
    }

    /// <summary>
    /// Puts the middle panel at index m_SelectedInex and fills the other two places with the side
    /// panels in a random order.
    /// </summary>
    private List<ContestScoreControl> GetWinList()
    {
        List<ContestScoreControl> tList = new List<ContestScoreControl>();
        if (m_SelectedInex == 0)
        {
            if (CCRandom.Bool)
            {
                tList.Add(m_Score_Middle);
                tList.Add(m_Score_Left);
                tList.Add(m_Score_Right);
            }
            else
            {
                tList.Add(m_Score_Middle);
                tList.Add(m_Score_Right);
                tList.Add(m_Score_Left);
            }
        }
        else if (m_SelectedInex == 1)
        {
            if (CCRandom.Bool)
            {
                tList.Add(m_Score_Left);
                tList.Add(m_Score_Middle);
                tList.Add(m_Score_Right);
            }
            else
            {
                tList.Add(m_Score_Right);
                tList.Add(m_Score_Middle);
                tList.Add(m_Score_Left);
            }
        }
        else
        {
			
            if (CCRandom.Bool)
            {
                tList.Add(m_Score_Left);
                tList.Add(m_Score_Right);
                tList.Add(m_Score_Middle);
            }
            else
            {
                tList.Add(m_Score_Right);
                tList.Add(m_Score_Left);
                tList.Add(m_Score_Middle);
            }
			
        }
        return tList;
    }
    #endregion
    
}
