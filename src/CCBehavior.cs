/*
 * Tracks the player's behaviour for the analytics events: the session number (counted once per
 * app start in the game record), the total play time in whole minutes (the component that
 * GameMainController adds counts it while it runs), scene entries and Done clicks (kept in
 * PlayerPrefs), whether the first-time flow is over, and how and where the last scene change went.
 */
using TabTale.Zenmenia;
using UnityEngine;

public class CCBehavior : MonoBehaviour
{
    private const string EntriesCountKey = "CCBehavior_EntriesCount";
    private const string DoneNumberKey = "CCBehavior_DoneNumber";

    private static int s_SessionNumber;
    /// <summary>
    /// Seconds played since the last whole minute was saved; static so a scene change keeps them.
    /// </summary>
    private static float s_Seconds;

    public static string sceneEnterEvent = string.Empty;
    public static string sceneStateName = string.Empty;

    private static GameRecordStateModel Record
    {
        get
        {
            return CCTool.GetInstance<GameRecordStateModel>();
        }
    }

    /// <summary>
    /// The first read after the app starts adds this session to the record, so the first session
    /// ever reads 1 and later reads in the same run give the same number.
    /// </summary>
    public static int SessionNumber
    {
        get
        {
            if (s_SessionNumber == 0)
            {
                GameRecordStateModel record = Record;
                record.totalSessionNum = record.totalSessionNum + 1;
                s_SessionNumber = record.totalSessionNum;
            }
            return s_SessionNumber;
        }
    }

    /// <summary>
    /// Whole minutes played over all sessions.
    /// </summary>
    public static int GameDuration
    {
        get
        {
            return Record.totalTime;
        }
    }

    public static bool FirstFlowFinished
    {
        get
        {
            return !Record.FirstTimeFlow;
        }
    }

    public static int EntriesCount
    {
        get
        {
            return PlayerPrefs.GetInt(EntriesCountKey, 0);
        }
    }

    public static int DoneNumber
    {
        get
        {
            return PlayerPrefs.GetInt(DoneNumberKey, 0);
        }
    }

    public static void AddEntriesCount()
    {
        PlayerPrefs.SetInt(EntriesCountKey, EntriesCount + 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Remembers how the next scene is entered (e.g. "From_Done_Click") and its analytics name;
    /// a Done click also counts towards DoneNumber.
    /// </summary>
    public static void SetSceneState(SceneEnterEventType pType, GameSceneID pSceneID)
    {
        sceneEnterEvent = pType.GetName();
        sceneStateName = CCFlurry.getFlurrySceneName(pSceneID);
        if (pType == SceneEnterEventType.From_Done_Click)
        {
            PlayerPrefs.SetInt(DoneNumberKey, DoneNumber + 1);
            PlayerPrefs.Save();
        }
    }

    private void Update()
    {
        // Unscaled, so a paused game still counts as time in the app.
        s_Seconds += Time.unscaledDeltaTime;
        if (s_Seconds >= 60f)
        {
            s_Seconds -= 60f;
            GameRecordStateModel record = Record;
            record.totalTime = record.totalTime + 1;
        }
    }
}
