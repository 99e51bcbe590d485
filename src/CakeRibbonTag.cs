/*
 * At Start, parses a name such as x_2_5_1(Clone) into shapeindex 2, index 5 and layer 1, then lets
 * callers toggle its collider.
 */
using UnityEngine;

public class CakeRibbonTag : MonoBehaviour {

	public int shapeindex;
	
	public int index;
	
	public int layer;
	
	Collider m_Collider;
	
	void Start()
	{
		string tname = this.name.Substring(0,this.name.IndexOf('('));
		string[] tnames = tname.Split('_');
		shapeindex = int.Parse(tnames[1]);
		index = int.Parse(tnames[2]);
		layer = int.Parse(tnames[3]);
		
		m_Collider = GetComponent<Collider>();
	}
	
	public void SetColliderEnable(bool enable)
	{
		m_Collider.enabled = enable;
	}
}
