/*
 * Logs a message when EnableBoxCollider is called. Update is empty.
 */
using UnityEngine;

public class weaponBoxControl : MonoBehaviour
{
	
	void Update ()
	{
		
	}
	public void EnableBoxCollider()
	{
		Debug.Log("enebled");
	}
}
