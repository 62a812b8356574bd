/*
 * Switches on every non-null entry of the ads array once, when this component wakes.
 */
using UnityEngine;

public class AdsActivator : MonoBehaviour
{
    public GameObject[] ads;               

    void Awake()
    {
        for (int i = 0; i < ads.Length; i++)
        {
            if (ads[i] != null)
            {
                ads[i].SetActive(true);
            }
        }
    }
}
