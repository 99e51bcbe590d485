using UnityEngine;

public class CarPosition : MonoBehaviour
{
    [SerializeField]
	private Transform m_CarTargetTrans;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.position = m_CarTargetTrans.position - new Vector3(0,0,5);
    }
}
