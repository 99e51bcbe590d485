/*
 * Destroys its GameObject on the first frame its ParticleSystem is no longer alive; without a
 * ParticleSystem, it keeps waiting.
 */
using UnityEngine;

public class ParticleAutoDestory : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	    if (gameObject.GetComponent<ParticleSystem>() == null)
	    {
	        return;
	    }
	    if (!gameObject.GetComponent<ParticleSystem>().IsAlive())
	    {
	        Destroy(gameObject);
	    }
	}
}
