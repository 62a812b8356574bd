/*
 * Delivers AnimationEvents: after the event's delay in scaled time it sends functionName to go,
 * unless go is gone by then. Made on first use when the scene holds none.
 */
using UnityEngine;
using System.Collections;

public class MecanimHelper : MonoBehaviour
{
	static MecanimHelper instance;
	public static MecanimHelper Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<MecanimHelper>();
				if (instance == null)
				{
					instance = new GameObject("MecanimHelper", typeof(MecanimHelper)).GetComponent<MecanimHelper>();
				}
			}

			return instance;
		}
	}

	public static void SetAnimationEvent(AnimationEvent e)
	{
		Instance.StartCoroutine(Deliver(e));
	}

	static IEnumerator Deliver(AnimationEvent e)
	{
		yield return new WaitForSeconds(e.delay);
		if (e.go != null)
		{
			e.go.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
