/*
 * Shows the player's star total, rewriting the label from the record every frame so spending or
 * earning shows up without events.
 */
using UnityEngine;

using UnityEngine.UI;

using TabTale;
using TabTale.Zenmenia;
/// <summary>
/// 星星总数
/// </summary>
public class GameStarCount : GameView
{
    [SerializeField]
    private Text mStarCountTxt;

    [Inject]
    public GameRecordStateModel m_Record { get; set; }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        mStarCountTxt.text = m_Record.StarCount.ToString();
    }
}
