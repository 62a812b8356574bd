/*
 * Data holder pairing an AiController with a weapon damage value, with no behaviour.
 */
using UnityEngine;

public class policeBaton : MonoBehaviour
{
	public AiController Papa;
	public int DamageWeapon;
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}
