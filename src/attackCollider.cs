/*
 * Sits on the player's model. AttackF makes the attack button non-interactable; the attack's
 * endAttack event makes it interactable again.
 */
using UnityEngine;
using UnityEngine.UI;

public class attackCollider : MonoBehaviour
{
	public Button btnAttack;

	void endAttack()
	{
		btnAttack.interactable = true;
	}
}
