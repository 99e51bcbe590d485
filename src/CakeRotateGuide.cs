/*
 * A coroutine loops forever: it waits time_01, shows a finger guide from startPos to endPos, then
 * waits time_02 plus time_03 before repeating. It relies on Start having found the CCGuideManager
 * child.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CakeRotateGuide : MonoBehaviour {

    [SerializeField]
    private Transform startPos;
    [SerializeField]
    private Transform endPos;
	Image m_Image;
    [SerializeField]
    private float time_01;
	[SerializeField]
	private float time_02;
	[SerializeField]
	private float time_03;
	CCGuideManager m_HandGuide;

	// Use this for initialization
	void Start () {
		m_HandGuide = GetComponentInChildren<CCGuideManager>();
	}
	
	IEnumerator rotate()
	{
		m_Image = GetComponent<Image>();
		while(true)
		{
        yield return  new WaitForSeconds(time_01);
		m_HandGuide.ShowFinger(startPos.position, endPos.position,false);
		yield return new WaitForSeconds(time_02);
        yield return new WaitForSeconds(time_03);
		}
	}
}
