/*
 * Cuts the finished cake into pieces once it exists as a single sliceable mesh. Start finds the
 * object tagged CakeParent, removes its combine and pattern components, and builds a cut plane
 * with two probe points. One frame later CutCake makes two cuts at right angles to each other. For
 * each cut, the probes raycast down to find the Sliceable under each point. Every resulting piece
 * is renamed by number and parented to this object, and at the end the cake parent's own parent is
 * deactivated.
 */
using System.Collections;
using UnityEngine;
using TabTale;

public class CutCakeControl : GameView
{
	private GameObject m_3DCollider;
	[SerializeField] private GameObject m_TopCollider;
	
	private Transform m_CutPlane;
	private Transform m_CutPoint1;
	private Transform m_CutPoint2;
	
	Vector2 angle = new Vector2 (135.0f, 495.0f);
	int index = 0;
	
	GameObject cakepiece;
	
	GameObject cakeParent;

    GameObject[] objs1;
    GameObject[] objs2;

    void Start()
	{
		cakeParent = GameObject.FindGameObjectWithTag("CakeParent");
		
		var a = cakeParent.GetComponent<PartyCakeCombine>();
		
		var b = cakeParent.GetComponent<CakePattenControl>();
		
		Destroy(b);
		
		Destroy(a);
		
		// This must come after the lookup above, because the cut plane is first placed under
		// cakeParent to take its position.
		CreateCutPos ();
		
		// Waiting until the end of the frame lets the destroyed components be removed before any
		// slicing starts.
		StartCoroutine (Wait ());
	}
	
	IEnumerator Wait()
	{
		yield return new WaitForEndOfFrame();
		
		this.CutCake ();
	}
	
	private void CutCake()
	{
		// Only cases 0 and 1 of Rotate are reached here: 45° and then 135°, so the second cut is
		// at right angles to the first.
		for (int i=0; i<2; i++) 
		{
			Debug.LogError("entercutcake");
			this.Rotate(i);
			this.Cut(i);
			Debug.LogError("end for ");
		}

        if (cakeParent == null)
        {
            cakeParent = GameObject.FindGameObjectWithTag("CakeParent");
        }

        cakeParent.transform.parent.gameObject.SetActive(false);
        Debug.LogError("cakeparent is right");
    }
    
	
	Sliceable GetShatter(Vector3 pos)
	{
		RaycastHit hit;
		
		// Only a hit within 1 unit below the probe counts; a miss returns null, and Cut then skips
		// that pass.
		Physics.Raycast(pos, Vector3.down, out hit, 1.0f);
		
		if(hit.collider == null)
		{
			return null;
		}
		
		return hit.collider.GetComponent<Sliceable>();
	}
	
	private void Rotate (int i) 
	{
		switch (i) 
		{
		case 0:
			m_CutPlane.localEulerAngles = new Vector3(0,45f,0);
			break;
		case 1:
			m_CutPlane.localEulerAngles = new Vector3(0,135f,0);
			break;
		case 2:
			m_CutPlane.localEulerAngles = new Vector3(0,135f,0);
			break;
		case 3:
			m_CutPlane.localEulerAngles = new Vector3(0,225f,0);
			break;
		}
	}
	
	/// <summary>
	/// Both probes lie on the plane's local forward axis, 0.17 either side of its centre, and the
	/// cut normal is the plane's right axis, so both probes lie on the cut line. If both hit the
	/// same Sliceable, it is sliced once; otherwise each one is sliced with the same plane.
	/// </summary>
	private void Cut(int count)
	{
		Sliceable shatter1 = GetShatter(m_CutPoint1.position);
		Sliceable shatter2 = GetShatter(m_CutPoint2.position);
		if(shatter1 == null || shatter2 == null )
		{
			return;
		}
		Debug.LogError("shatter is not empty");
		if(shatter1 == shatter2)
		{
            objs1 = shatter1.Slice(m_CutPlane.position, m_CutPlane.right);
		}
		else
		{
            objs1 = shatter1.Slice(m_CutPlane.position, m_CutPlane.right);
            objs2 = shatter2.Slice(m_CutPlane.position, m_CutPlane.right);
        }
        // Pieces are numbered 1, 2, 3… across both result arrays in turn, so two halves that are
        // each split in two get the names 1 to 4.
        int i = 1;
        if (objs1 != null)
        {
            foreach (GameObject item in objs1)
            {
                item.transform.name = i.ToString();
                item.transform.SetParent(this.transform);
                i++;
            }
        }
        if (objs2 != null)
        {
            foreach (GameObject item in objs2)
            {
                item.transform.name = i.ToString();
                item.transform.SetParent(this.transform);
                i++;
            }
        }
	}
	 
	private void CreateCutPos()
	{
        // The plane is set 0.2 above the cake parent's origin and then moved under this object;
        // SetParent keeps its world position, so Rotate's angles are applied relative to this
        // object.
        GameObject Pos = new GameObject();
        Pos.transform.SetParent(cakeParent.transform);
        Pos.transform.localPosition = new Vector3(0, 0.2f, 0);
        Pos.transform.localScale = Vector3.one;
        m_CutPlane = Pos.transform;

        GameObject cutPos1 = new GameObject();
        cutPos1.transform.SetParent(Pos.transform);
        cutPos1.transform.localPosition = new Vector3(0, 0.46f, 0.17f);
        cutPos1.transform.localScale = Vector3.one;
        m_CutPoint1 = cutPos1.transform;

        GameObject cutPos = new GameObject();
        cutPos.transform.SetParent(Pos.transform);
        cutPos.transform.localPosition = new Vector3(0, 0.46f, -0.17f);
        cutPos.transform.localScale = Vector3.one;
        m_CutPoint2 = cutPos.transform;

        Pos.transform.SetParent(this.transform);
	}

	private void AverageSlice(GameObject go, Vector2 angleRange, int times)
	{
        float middleAngle = (angleRange.x + angleRange.y) * 0.5f;
        float rad = (middleAngle - 90f) * Mathf.Deg2Rad;
        Vector3 normal = new Vector3(Mathf.Cos(rad), 0, Mathf.Sin(rad));
        times --;
        if(times >= 0)
        {
            Sliceable roundCake = go.GetComponent<Sliceable>();
            GameObject[] newPieces = roundCake.Slice(Vector3.zero, normal);

			Debug.LogError(newPieces != null ? newPieces.Length : 0);

            if (newPieces != null && newPieces.Length >= 2)
            {
                AverageSlice(newPieces[0], new Vector2(angleRange.x, middleAngle), times);
                AverageSlice(newPieces[1], new Vector2(middleAngle, angleRange.y), times);
            }
        }
        else
        {
            middleAngle *= Mathf.Deg2Rad;
            Vector3 slideVec = new Vector3(Mathf.Cos(middleAngle), 0, Mathf.Sin(middleAngle));
            go.transform.position += slideVec * 0.2f;
        }
	}
}
