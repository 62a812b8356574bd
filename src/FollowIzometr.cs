/*
 * In each LateUpdate, after movement has run, places this object at the target's position plus the
 * offset (-height, distance, widht).
 */
using UnityEngine;

public class FollowIzometr : MonoBehaviour {
	public Transform transformtomove;
	private Transform selfTransform;
	public Vector3 follow;
	public float height;
	public float distance;
	public float widht;
	
	void Start () {
		selfTransform = transform;
	}
	
	void LateUpdate () {

		follow = transformtomove.position;
		follow += new Vector3(-height, distance, widht );
		transform.position = follow;

	}
}
