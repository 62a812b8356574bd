/*
 * Keeps one static pointer. Setting Target stores it and shows the arrow, which then faces the
 * target each frame and hides itself once the target is null or destroyed. Awake must have run
 * first.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

    public static Arrow instance;
	public static Transform Target {
        get {
            return instance.target;
        }
        set {
            instance.target = value;
            instance.gameObject.SetActive(true);
        }
    }

	// Use this for initialization
	void Awake () {
        instance = this;

    }

    Transform target;
	// Update is called once per frame
	void Update () {
        if (target != null)
        {
            transform.LookAt(target);
        }
        else
        {
            gameObject.SetActive(false);
        }
	}
}
