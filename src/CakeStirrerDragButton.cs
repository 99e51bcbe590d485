/*
 * Drag button that hides its icon and drags a 3D object along a fixed vertical plane under the
 * pointer. When the object enters a target area the drag stops, onFinished reports the make type,
 * and the object slides to an end position chosen by type. Released earlier, the object hides and
 * the icon returns. SetMoveGameobject must run before a drag starts.
 */
using UnityEngine;
using TabTale;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CakeStirrerDragButton : CCDragButton
{
	private Image m_Icon;
	[SerializeField]private CakeMakeType m_Type;
	private Vector3 m_EndPos_Manual = new Vector3(0f,0.236f,0.03f);
	private Vector3 m_EndPos_Electric = new Vector3(-0.0434f,0.2562214f,0.05558168f);
	private Vector3 m_EndPos;
	private bool m_Finished;
	private GameObject m_MoveObj;
	public System.Action<CakeMakeType> onFinished = (CakeMakeType t)=>{};

	public void SetMoveGameobject(GameObject obj)
	{
		m_MoveObj = obj;
	}

	protected override void Start()
	{
		base.Start ();
		m_Icon = GetComponent<Image> ();
		if(m_Type == CakeMakeType.Electric)
		{
			m_EndPos = m_EndPos_Electric;
		}
		else
		{
			m_EndPos = m_EndPos_Manual;
		}
	}
	protected override void OnCCDragStart (PointerEventData eventData)
	{
		base.OnCCDragStart (eventData);
		m_Icon.enabled = false;
		Move ();
		m_MoveObj.SetActive (true);
	}

	protected override void OnCCDragMove (PointerEventData eventData)
	{
		base.OnCCDragMove (eventData);
		if(m_Finished)
		{
			return;
		}
		Move ();
	}

	protected override void OnCCDragEnd (PointerEventData eventData)
	{
		base.OnCCDragEnd (eventData);
		if(m_Finished)
		{
			return;
		}
		m_Icon.enabled = true;
		m_MoveObj.SetActive (false);
	}

	private void Move()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		// Hits the plane z = -0.689 along the pointer ray, then lifts the point 0.06 up.
		float d = (-0.689f - ray.origin.z) / ray.direction.z;
		Vector3 pos = ray.GetPoint (d) + new Vector3(0,0.06f,0);
		if(m_Type == CakeMakeType.Manual)
		{
			pos += new Vector3 (-0.04f, 0, 0);
		}
		m_MoveObj.transform.position = pos;
		Vector3 startPos = m_MoveObj.transform.localPosition;
		// The local height is floored at 0.32, so the finish test below effectively needs y
		// between 0.32 and 0.4.
		if(startPos.y < 0.32f)
		{
			startPos.y = 0.32f;
		}
		m_MoveObj.transform.localPosition = startPos;
		if(startPos.x > -0.14f && startPos.x < 0.06f && startPos.y < 0.4f)
		{
			BackAnimation = false;
			// After this, later move and end callbacks return early, so the icon stays hidden.
			m_Finished = true;
			this.StopDrag ();
			onFinished.Invoke (m_Type);
			LeanTween.moveLocal (m_MoveObj.gameObject, m_EndPos, 0.3f).setOnComplete (()=>
				{
				});
		}
	}
}
