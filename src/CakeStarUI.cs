/*
 * Holds inspector references to a star panel, its fill image and count text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CakeStarUI : MonoBehaviour
{
    public GameObject starUI;
    public Image starFillBar;
    public Text starNumText;

	void Start() {
		
	}
	
	void Update() {
		
	}
}
