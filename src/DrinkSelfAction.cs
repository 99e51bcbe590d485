/*
 * Plays a cup's drinking sequence on start: the drink clip runs, the glass collider shrinks away,
 * and after 2.333 s the cup returns to oriPos with a fixed rotation.
 */
using UnityEngine;
using System.Collections;

public class DrinkSelfAction : MonoBehaviour
{

    public Vector3 oriPos;

	void Start ()
    {
        StartCoroutine(DrinkAction());
        
	}

    IEnumerator DrinkAction()
    {
        Animation cupAnim = this.GetComponent<Animation>();
        if (cupAnim != null)
        {
            cupAnim.Play("juice_drink");
        }


        Transform glassCollider = transform.Find("glassCollider");
        int strawIndex = 0;
        Transform[] ptrans = glassCollider.GetComponentsInChildren<Transform>();
        for (int i = 0; i < ptrans.Length; i++)
        {

            if (ptrans[i].name.Contains("cake_drinkstraw"))
            {
                // The first straw found is moved up beside glassCollider, so it is not shrunk to
                // zero along with it.
                ptrans[i].SetParent(glassCollider.parent);
                strawIndex = i;
                break;
            }
        }

        CCAction.ScaleTo(glassCollider.gameObject, Vector3.zero, 0.3f, LeanTweenType.linear);

        yield return new WaitForSeconds(2.333f);
        this.transform.position = oriPos;
        this.transform.eulerAngles = new Vector3(-90, 0, 0);
    }
}
