/*
 * On Awake, deactivates every assigned cheat object and skips empty slots.
 */
using UnityEngine;

public class CheatActivator : MonoBehaviour {
    public GameObject[] cheats;

    private void Awake() {
        for (int i = 0; i < cheats.Length; i++) {
            if (cheats[i] != null)
                cheats[i].SetActive(false);
        }
    }
}
