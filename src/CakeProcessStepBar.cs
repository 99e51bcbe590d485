/*
 * Step progress bar on the UI canvas. Create loads it and builds count step items, and Start
 * slides it in. AddItem marks steps finished in order, and Hide slides the bar out and destroys
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using TabTale;

public class CakeProcessStepBar : MonoBehaviour
{
	[SerializeField]
	RectTransform
		m_BgTrans;
	[SerializeField]
	RectTransform
		m_RootTrans;
	[SerializeField]
	GameObject
		m_ItemPrefabs;
	
	private List<CakeProcessStepItem>
		m_ItemList;
	
	private int
		m_FinishedCount;
	
	public static CakeProcessStepBar Create(int count)
	{
		CakeProcessStepBar bar = CCLoad.Load<CakeProcessStepBar>("cake_step_bar", GameMainController.Canvas_UI.transform);
		bar.SetCount(count);

		return bar;
	}
	
	private void Start ()
	{
		// Slides from the y of 500 set in SetCount down to 320. Create calls SetCount before Start
		// runs, so the slide always begins from 500.
		CCAction.MoveLocalY(gameObject, 320, 0.5f, LeanTweenType.linear);
	}

	public void SetSize(float bg, float group)
	{
		m_BgTrans.SetWidth(bg);
		m_RootTrans.SetWidth(group);
	}
	
	public void SetCount(int count)
	{
		transform.SetLocal_Y(500);
		
		m_ItemList = new List<CakeProcessStepItem>();
		
		// Each item is parented under m_RootTrans at unit scale, in creation order, which is the
		// order AddItem finishes them.
		for (int i = 0; i < count; i++)
		{
			GameObject obj = Instantiate(m_ItemPrefabs) as GameObject;
			obj.SetActive(true);
			obj.transform.parent = m_RootTrans;
			obj.transform.localScale = Vector3.one;
			CakeProcessStepItem item = obj.GetComponent<CakeProcessStepItem>();
			m_ItemList.Add(item);
		}
	}
	
	public void AddItem()
	{
		// Calls beyond the last item are ignored.
		if (m_FinishedCount >= m_ItemList.Count)
		{
			return;
		}
		
		m_ItemList[m_FinishedCount].SetFinished();
		m_FinishedCount++;
	}

	public void Hide()
	{
		LeanTween.moveLocalY(gameObject, 500, 0.5f).setOnComplete( ()=> {
			Destroy(gameObject);
		});
	}
}
