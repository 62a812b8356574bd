/*
 * On Awake, attaches a new yellow radar marker as a child, so the marker moves with the potion.
 */
using UnityEngine;

public class HealPotion : MonoBehaviour {

    public GameObject radarPoint;

	void Awake () {
        radarPoint = Instantiate(GamePrefabs.Instance.radarPointYellow) as GameObject;
        radarPoint.transform.parent = transform;
    }
}
