using UnityEngine;

using TabTale;

public class CakePhotoTopperView : MonoBehaviour
{
	[SerializeField]
	GameObject	m_PhotoObject;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void setCamerPhoto(Texture2D pTexture)
	{
		MeshRenderer	_meshRenderer	= m_PhotoObject.GetComponent<MeshRenderer>();
		_meshRenderer.material.mainTexture	= pTexture;
		m_PhotoObject.SetActive(true);

	}

	void	OnDestroy()
	{
		
	}
}
