// Stand-in for the MegaFiers mesh-deformation components the game names. No mesh is deformed (there is no
// geometry here): the point-cache animator logs the clip it is asked to play, the cache keeps its time.
using UnityEngine;

public class MegaModifiers : MonoBehaviour
{
}

public class MegaBox3
{
}

public class MegaPointCache : MonoBehaviour
{
	public float time;
}

public class MegaPointCacheAnimator : MonoBehaviour
{
	public void PlayClip(string name)
	{
		Debug.Log("MegaPointCacheAnimator stand-in: clip '" + name + "' on '" + gameObject.name + "' (no mesh animated)");
	}
}
