/*
 * Map or radar marker that tracks the object it starts under. Start takes the parent as target,
 * takes the player from playerControl.Instance and moves itself under the shared
 * RadarPointsContainer. Update then places it on the target, or with followRadar pulls it in to
 * IconDistance from the player along the line to the target. It destroys itself once the target is
 * gone.
 */
using UnityEngine;
using System.Collections;

public class MapNavigator : MonoBehaviour
{
    static MapNavigator instance;
	public static MapNavigator Instance
	{
		get
		{
			// Looks for an existing MapNavigator, and creates a new GameObject holding one if none
			// is found.
			if (instance == null)
			{
				instance = FindObjectOfType<MapNavigator>();
				if (instance == null)
				{
					instance = new GameObject("MapNavigator", typeof(MapNavigator)).GetComponent<MapNavigator>();
				}
			}

			return instance;
		}
	}
	
	static Transform parent;
	public static Transform Parent
	{
		get
		{
			if (parent == null)
			{
				parent = new GameObject("RadarPointsContainer").transform;
			}
			
			return parent;
		}
	}

    public static float IconDistance;

    public bool followRadar;
    public Transform player;
    Transform target;
	public Transform Target
	{
		get { return target; }
		set { target = value; }
	}

	public Transform arrow;
    NavMeshPath path;

	void Awake()
	{
    }

	void Start()
	{
        target = transform.parent;
        player = playerControl.Instance.transform;
        // Once reparented, the marker no longer moves with its target, so Update must position it
        // by hand every frame.
        transform.parent = Parent;

        var aiCont = target.GetComponent<AiController>();
        // Markers for boss AiControllers are drawn at twice the size.
        if (aiCont != null && aiCont.isBoss)
        {
            transform.localScale *= 2;
        }

        var diff = target.position - player.position;
        float dist = diff.magnitude;
        // Example: with IconDistance 10 and a target 25 units away, the marker sits 10 units from
        // the player in the target's direction.
        if (followRadar && dist > IconDistance)
        {
            transform.position = player.position + diff.normalized * IconDistance;
        }
        else
        {
            transform.position = target.position;
        }
    }

	void Update()
	{
        // Unity's null check is also true after the target has been destroyed, which removes the
        // marker along with it.
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }

        // Without followRadar, a marker whose target is inactive stays frozen at its last
        // position.
        if (!followRadar && (!target.gameObject.activeSelf))
        {
            return;
        }

        var diff = target.position - player.position;
        float dist = diff.magnitude;
        if (followRadar && dist > IconDistance)
        {
            transform.position = player.position + diff.normalized * IconDistance;
        }
        else
        {
            transform.position = target.position;
        }
    }

	IEnumerator CalculatePath()
	{
		while (true)
		{
			if (target != null)
			{
                NavMesh.CalculatePath(player.position, target.position, 8, path);
			}

			yield return new WaitForSeconds(1);
		}
	}
}
