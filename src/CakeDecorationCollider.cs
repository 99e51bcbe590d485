/*
 * Added to a dragged decoration's mesh. It gives the mesh a convex MeshCollider and a gravity-free
 * Rigidbody frozen on all axes, and SetEnable switches both between solid and trigger/kinematic.
 * move() places m_MoveObject on the cake surface the same way the decoration button does, or
 * floats it near the pointer on a miss. OnDragEnd destroys the object if the last move missed.
 * GetTouchDecoration finds the decoration under a touch, and only while the cake UI is in the
 * Decoration3d category.
 */
using UnityEngine;
using TabTale.Zenmenia;

public class CakeDecorationCollider : MonoBehaviour
{

	MeshCollider m_MeshCollider;

	Rigidbody m_Rigidbody;

	GameObject m_MoveObject;

	CakeControl m_CakeControl;

	bool m_Enableput = true;

	/// <summary>
	/// Starts true, so OnDragEnd keeps the object until a move misses the cake.
	/// </summary>
	bool Added = true;

	public void SetMoveTarget(GameObject obj)
	{
		m_MoveObject = obj;
	}

	void Start ()
	{
		// SetEnable reads the collider and rigidbody created here, so Start must have run before
		// it is called.
		m_MeshCollider = gameObject.AddComponent<MeshCollider>();

		// Unity requires a convex MeshCollider on a non-kinematic rigidbody.
		m_MeshCollider.convex = true;

		m_Rigidbody = gameObject.AddComponent<Rigidbody>();

		m_Rigidbody.useGravity = false;
		m_Rigidbody.isKinematic = false;

		// Freezing all axes keeps physics from moving or turning the decoration.
		m_Rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	}

	public void SetEnable(bool enable)
	{
		// false gives a trigger with a kinematic body; true gives a solid collider with a
		// non-kinematic body.
		m_MeshCollider.isTrigger   = !enable;

		m_Rigidbody.isKinematic = !enable;
	}

	public bool EnablePut
	{
		get{return m_Enableput;}
	}

	public bool IsAdd
	{
		get{return Added;}
	}

	public void OnDrag ()
	{
		move();
	}

	public void OnDragEnd()
	{
		if(!Added && m_MoveObject != null)
		{
			Destroy(m_MoveObject);
		}
	}
	
	public void move()
	{
		if(m_CakeControl == null)
		{
			// Looked up once and then cached for later moves.
			m_CakeControl = FindObjectOfType<CakeControl>();
		}

		RaycastHit _info = m_CakeControl.Cake3DContorl.GetRaycastHit();
		
		if(_info.collider == null) 
		{
			SetDisablState();
			return;
		}
		
		m_MoveObject.transform.position = _info.point;
		
		Vector3 _outNormal = _info.normal;
		
		Vector3 _outTangent = _info.transform.position - _info.point;
		
		_outTangent.y = 3;
		
		Vector3.OrthoNormalize (ref _outNormal , ref _outTangent );
		
		m_MoveObject.transform.rotation = Quaternion.LookRotation(_outNormal,_outTangent);
		
		m_MoveObject.transform.Rotate(new Vector3(-90,0,0));

		if(m_CakeControl.Cake3DContorl.IsTouchPiece())
		{
			m_MoveObject.transform.parent = m_CakeControl.CakePiect.transform;
		}
		else
		{
			m_MoveObject.transform.parent = _info.collider.gameObject.transform;
		}
		
		Added = true;
	}

	private void SetDisablState()
	{
		// The floating position is 0.6 units in front of the camera, offset from the pointer.
		Vector3 _point = Input.mousePosition + new Vector3(-20 , 30 , 0);
		
		_point.z = 0.6f;
		
		m_MoveObject.transform.parent = null;

		m_MoveObject.transform.position = Camera.main.ScreenToWorldPoint(_point);
		
		m_MoveObject.transform.localEulerAngles = Vector3.left * 90;
		
		
		Added = false;
	}

	public static CakeDecorationCollider GetTouchDecoration()
	{
		// Returns null outside Decoration3d or when the touch hits nothing. Otherwise it returns
		// the component on the hit object, which is null if that object has none.
		if(GameData.CakeUI.CurCategory != CakeCategory.Decoration3d)
		{
			return null;
		}
		
		RaycastHit _hitInfo = CCCollider.GetTouchHit();
		
		if(_hitInfo.collider == null)
		{
			return null;
		}
		
		
		
		CakeDecorationCollider _collider = _hitInfo.collider.gameObject.GetComponent<CakeDecorationCollider>();
		
		return _collider;
	}

}
