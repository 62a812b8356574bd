/*
 * Sits on an enemy's weapon. The player takes Damage on a hit and turns the BoxCollider off; the
 * attack's endAttack event turns it on again for the next swing.
 */
using UnityEngine;

public class botAttack : MonoBehaviour
{
	public int Damage;

	void endAttack()
	{
		GetComponent<BoxCollider>().enabled = true;
	}
}
