/*
 * Every frame, shows both buttons while any menu object is active and hides them otherwise,
 * calling SetActive only when the state changes.
 */
using UnityEngine;

public class ShowHide : MonoBehaviour
{
    public GameObject[] menu;
    public GameObject btn1;
    public GameObject btn2;
    bool anyShown;
    int i;

    // Update is called once per frame
    void Update()
    {
        anyShown = false;
        foreach (var item in menu)
        {
            if (item.activeSelf) { anyShown = true; }
        }
        if (anyShown)
        {
            if (!btn1.activeSelf) { btn1.SetActive(true); }
            if (!btn2.activeSelf) { btn2.SetActive(true); }
        }
        else
        {
            if (btn1.activeSelf) { btn1.SetActive(false); }
            if (btn2.activeSelf) { btn2.SetActive(false); }
        }
    }
}
