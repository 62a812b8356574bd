/*
 * Spins its object around the vertical axis at 20 degrees per second.
 */
using UnityEngine;

public class rotat : MonoBehaviour
{
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		transform.Rotate(Vector3.up * Time.deltaTime * 20);
	}
}
