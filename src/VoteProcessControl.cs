/*
 * Progress bar for the vote round: each AddFinished call marks the next item, plays a sound and
 * spawns an effect at it. The last item also starts the completion effect. Show and Hide slide the
 * bar to local y -320 or -510 over 0.5 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TabTale;

public class VoteProcessControl : MonoBehaviour {

    public const string Contest_Bar_Effect = "Contest_Bar_effect";

    [SerializeField] List<VoteProcessItem> m_ItemList;
    [SerializeField] VoteProcessComplete m_CompleteItem;


    /// <summary>
    /// A value of -1 means no item is done; otherwise it is the index of the last finished item.
    /// </summary>
    public int m_FinishedCount = -1;
    public void AddFinished()
    {
        m_FinishedCount ++;
        // Calls past the last item only raise the count.
        if ( m_FinishedCount > m_ItemList.Count-1)
        {
            return;
        }

        m_ItemList[m_FinishedCount].SetFinished();

        if (m_FinishedCount == m_ItemList.Count -1)
        {
            m_CompleteItem.SetCompleteState();
            CCSound.Play(GameAudioType.Contest_Play_ProcessStar_End);
        }
        else
        {
            CCSound.Play(GameAudioType.Contest_Play_ProcessStar);
        }

        GameObject effect = CCLoad.LoadGameObject(Contest_Bar_Effect, m_ItemList[m_FinishedCount].transform, true);
        effect.transform.position = m_ItemList[m_FinishedCount].transform.position;
    }

	public IEnumerator Show()
	{
		CCAction.MoveLocalY(this.gameObject, -320, 0.5f, LeanTweenType.easeOutBack);
		yield return new WaitForSeconds(0.5f);
	}

	public IEnumerator Hide()
	{
		CCAction.MoveLocalY(this.gameObject, -510, 0.5f, LeanTweenType.easeInBack);
		yield return new WaitForSeconds(0.5f);
	}

	public bool IsFinished
	{
		// Becomes true once the last index is reached; for example, with five items it turns true
		// after the fifth call, at count 4.
		get{ return m_FinishedCount >= m_ItemList.Count-1; }
	}

}
