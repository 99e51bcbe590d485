/*
 * A lazily created singleton that holds the daily locked scene's unlock time and whether its popup
 * has been shown, both mirrored into GameMainController.Record. SaveTime starts a new six-hour
 * lock and clears the shown flag. IsReady compares the unlock time with now, and GetPopEnable
 * needs the time to have passed and the popup not yet shown.
 */
using System;

/// <summary>
/// 每日锁定场景存贮信息
/// </summary>
public class DailySceneLockData
{
    private const float CountDownTime = 6;

    private static DailySceneLockData _this;

    private DateTime m_UnlockTime;

    private bool m_PopShowed=true;


    private DailySceneLockData()
    {
        Init();
    }

    public static DailySceneLockData Instance
    {
        get
        {
            if (_this == null)
            {
                // Init runs here on first access, so Record must already be loaded by then.
                _this = new DailySceneLockData();
            }

            return _this;
        }
    }

    private void Init()
    {
        //获取存贮中的倒计时信息

        string timeStr = GameMainController.Record.GetString("Personal_LockTime");
        m_PopShowed = GameMainController.Record.GetBool("Personal_LockTime_Showed");
        if (string.IsNullOrEmpty(timeStr))
        {
            //第一次,则存贮当前条件,并且默认处于已解锁状态.
            string current = DateTime.Now.AddHours(-CountDownTime).ToString("G");
            // The first run stores a time already six hours in the past, so the scene starts
            // unlocked. For example, a first launch at 10:00 stores 04:00, and IsReady is true at
            // once.
            GameMainController.Record.SetData("Personal_LockTime", current);
            GameMainController.Record.SetData("Personal_LockTime_Showed",false);
            timeStr = current;
            m_PopShowed = false;
        }

        //获取解锁时间
        m_UnlockTime = DateTime.Parse(timeStr);
    }

    public DateTime GetTime()
    {
        return m_UnlockTime;
    }

    public void SaveTime()
    {
        m_UnlockTime = DateTime.Now.AddHours(CountDownTime);
        // The "G" text is read back by DateTime.Parse in Init using the current culture, and it
        // drops fractions of a second.
        string timeStr = m_UnlockTime.ToString("G");
        //保存解锁时间
        GameMainController.Record.SetData("Personal_LockTime", timeStr);
        //重置已经弹出标识.
        m_PopShowed = false;
        // Clearing the flag lets the popup appear again once this new unlock time passes.
        GameMainController.Record.SetData("Personal_LockTime_Showed", m_PopShowed);
    }

    /// <summary>
    /// 是否已经弹出过,不论通过什么方式弹出
    /// </summary>
    public void SetPopShowed()
    {
        m_PopShowed = true;
        GameMainController.Record.SetData("Personal_LockTime_Showed", m_PopShowed);
    }

    /// <summary>
    /// 是否可以弹出.不受其他任何条件限制
    /// </summary>
    /// <returns>The pop enable.</returns>
    public bool GetPopEnable()
    {
        if (m_PopShowed)
        {
            return false;
        }
        if (IsReady())
        {
            return true;
        }

        return false;
    }

    public bool IsReady()
    {
        // A positive value means the unlock time is still ahead; exactly zero already counts as
        // ready.
        if ((m_UnlockTime - DateTime.Now).TotalSeconds > 0)
        {
            //还未到解锁时间
            return false;
        }
        return true;
    }

    public TimeSpan GetTimeSpan()
    {
        return m_UnlockTime - DateTime.Now;
    }
}
