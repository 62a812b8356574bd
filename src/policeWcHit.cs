/*
 * When a weapon-tagged collider enters, turns off its own capsule so it pays only once, credits 25
 * money and triggers Hit.
 */
using UnityEngine;

public class policeWcHit : MonoBehaviour
{
	public Animator anim;
	public GameObject box;
	void Start ()
	{
	    
	}
	
	void Update ()
	{
	    
	}
	
	
	void OnTriggerEnter(Collider coll)
	{
		if(coll.CompareTag("weapon"))
		{
			GetComponent<CapsuleCollider>().enabled = false;
		playerControl.Instance.AddMoney(25);
			anim.SetTrigger("Hit");
		}
	}
	
}
