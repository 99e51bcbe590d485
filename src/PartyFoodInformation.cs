/*
 * Ordered food objects on one plate; index 0 is served next.
 */
using System.Collections.Generic;
using UnityEngine;

public class PartyFoodInformation : MonoBehaviour {

    public List<GameObject> FoodList;
}
