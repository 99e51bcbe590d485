/*
 * At Awake, loads one randomly chosen material from Resources and puts it on the MeshRenderer of
 * every object in mObjs.
 */
using UnityEngine;

public class WeddingCakeColorRandom : MonoBehaviour {
    [SerializeField]
    GameObject []mObjs;
    [SerializeField]
    string mPath;
    [SerializeField]
    int mCount;
    [SerializeField]
    int mColorCount;
    Material mMaterial;
	// Use this for initialization
	void Awake () {
        // Integer Random.Range excludes the upper bound, so indices run from 1 to mCount. With
        // mPath "Cake", mCount 3 and mColorCount 2, a result could be "Cake_002_001".
        string materialPath = mPath + string.Format("_{0:D3}", Random.Range(1, mCount + 1));
        if (mColorCount != 0)
        {
            materialPath += string.Format("_{0:D3}", Random.Range(1, mColorCount + 1));
        }
        mMaterial = Resources.Load<Material>(materialPath);
        foreach (var item in mObjs)
        {
            item.GetComponent<MeshRenderer>().material = mMaterial;
        }
	}

	// Update is called once per frame
	void Update () {
	
	}
}
