/*
 * Calls ShowNow on GBNHZshow.Instance, either at once or after a delay, and only when
 * timeFromLastAds exceeds the given mercy time. The parent object persists across scene loads. A
 * delayTimer at or below zero means idle, which is how GameMode picks an instance.
 */
using UnityEngine;

public class AdsGladiator : MonoBehaviour {

    public float delayTimer = -10;
    int _mercyTime = 0;

	void Awake() {
        DontDestroyOnLoad(transform.parent.gameObject);
	}

    public void ExecuteAfter(float delay, int? mercyTime = 0) {
        delayTimer = delay;
        _mercyTime = mercyTime ?? 0;
    }
	
	void Update () {
        if (delayTimer > 0) {
            // Counts down in unscaled time, so the delay keeps running while Time.timeScale is 0.
            delayTimer -= Time.unscaledDeltaTime;
            if (delayTimer <= 0) {
                ExecuteNow(_mercyTime);
            }
        }
        
	}

    public void ExecuteNow(int mercyTime = 0) {
        var g = GBNHZshow.Instance;
        if (g != null && g.timeFromLastAds > mercyTime)
            g.ShowNow();
    }
}
