/*
 * Minimap camera that follows the player at a fixed height and sets the map icon distance from its
 * orthographic size.
 */
using UnityEngine;

public class radar : MonoBehaviour
{
	public GameObject player;
	
	void Start ()
	{
		player = GameObject.FindGameObjectWithTag ("Player");
	    MapNavigator.IconDistance = GetComponent<Camera>().orthographicSize;
		
	}
	
	void Update ()
	{
		transform.position = new Vector3 (player.transform.position.x,player.transform.position.y + 6.377497f,player.transform.position.z);
	}
}
