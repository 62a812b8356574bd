/*
 * Relays a click by broadcasting clickFunction, default Click, to clickObject and its children.
 */
using UnityEngine;

public class ClickBehaviour : MonoBehaviour
{
	public GameObject clickObject;
	public string clickFunction = "Click";

	private void Start()
	{
	}

	public void PerformClick()
	{
		clickObject.BroadcastMessage( clickFunction );
	}

	private void Update()
	{
	}
}
