/*
 * Weapon data: playerControl spends enegryCount energy per attack and sends weaponClass to the
 * animator as attackId.
 */
using UnityEngine;

public class weaponInfo : MonoBehaviour
{
	public int damage;
	public int enegryCount;
	public int weaponClass;
	public float timeAttack;
	public float starCollision;
	public float endCollision;
	public float health = 8;
	
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}
