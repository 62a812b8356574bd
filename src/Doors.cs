/*
 * A breakable door that can be locked. Locking turns off its animator and colliders and freezes a
 * rigidbody, adding one if none exists. Setting the flag to false only stores it, and OnValidate
 * applies the inspector value in the editor.
 */
using UnityEngine;

public class Doors : Breakable {

	[SerializeField] private bool isLocked;
	
	public bool IsLocked {
		get {
			return isLocked;
		}
		set {
			if(value) {
				anim.enabled = false;
				foreach (var col in colliders) {
					col.enabled = false;
				}
				
				if(rb == null)
					rb = gameObject.AddComponent<Rigidbody>();
				rb.constraints = RigidbodyConstraints.FreezeAll;
			}
			isLocked = value;
		}
	}

	void Update () {
	
	}

	void OnValidate() {
		Awake();
		IsLocked = isLocked;
	}
}
