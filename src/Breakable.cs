/*
 * A prop that loses one health each time a weapon-tagged collider enters its trigger, and breaks
 * when health reaches zero. On breaking it disables its own colliders if disableMainCollider is
 * set, gives each piece a rigidbody pushed away from the player, and destroys the pieces and, if
 * destroyMainObject is set, itself after about three seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Breakable : MonoBehaviour {
	[SerializeField]
	private int health = 3;

	public Collider[] innerObjects;
	
	public bool destroyMainObject = true;
	public bool disableMainCollider = true;
	public int Health {
		get {
			return health;
		}
		set {
			// Changes within 0.2 seconds of the last accepted one are ignored, so one swing that
			// touches several triggers counts once.
			if (lastDamage + 0.2f < Time.time) {
				if(value<=0)
					Die();
				health = value;
				lastDamage = Time.time;
			}
		}
	}

	float lastDamage;

	#region - Components -
	protected Animator anim;
	protected Collider[] colliders;
	protected Rigidbody rb;
	#endregion - Components -

	#region - Inherited -

	protected void Awake() {
		anim = GetComponent<Animator>();
		colliders = GetComponents<Collider>();
		rb = GetComponent<Rigidbody>();
	}
	
	void Start() {
		
	}
	
	void Update() {
		
	}

	void Die() {
		if(disableMainCollider) {
			foreach (var col in colliders) {
				col.enabled = false;
			}
		}
		
		List<Collider> breaking;
		// Breaks the listed innerObjects, adding its own collider when it stays enabled; otherwise
		// it breaks every collider in its children, which includes its own.
		if(innerObjects != null && innerObjects.Length > 0) {
			breaking = new List<Collider>(innerObjects);
			if(!disableMainCollider) {
				var coll = GetComponent<Collider>();
				if(!breaking.Contains(coll))
					breaking.Add(coll);

			}
		}
		else breaking = new List<Collider>(GetComponentsInChildren<Collider>());

		if(breaking.Count > 0) {
			foreach (var col in breaking) {
				var body = col.GetComponent<Rigidbody>();
				if(body == null)
					body = col.gameObject.AddComponent<Rigidbody>();
				// Pushes each piece with force 150 from the player's position out to a radius of
				// 100.
				body.AddExplosionForce(150F, playerControl.Instance.transform.position, 100f);
				
				if(!destroyMainObject && col.transform != transform)
					Destroy(col.gameObject,3f);
				else if(destroyMainObject)
					Destroy(col.gameObject, 2.9f);
			}

			if(destroyMainObject)
				Destroy(gameObject,3f);
			}
		else if(destroyMainObject)
				Destroy(gameObject);


		enabled = false;
	}
	#endregion - Inherited -

	
	#region - Functions -
	void OnTriggerEnter(Collider col) {
		if (Health > 0 && col.CompareTag("weapon"))
			Health--;
	}
	#endregion - Functions -
}
