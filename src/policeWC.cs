/*
 * Plays the sibling AudioSource the first time a Player-tagged collider enters this trigger, then
 * shuts the trigger down.
 */
using UnityEngine;
using UnityEngine.UI;

public class policeWC : MonoBehaviour
{
	private AudioSource aud;
	private bool isEntered = false;
    // Start is called before the first frame update
    void Start()
    {
		aud = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
	private void OnTriggerEnter(Collider coll)
	{
		if (coll.CompareTag("Player")&&!isEntered)
		{
			aud.Play();
			isEntered = true;
			GetComponent<BoxCollider>().enabled = false;
			// Removes only this script, not the GameObject, so the AudioSource keeps playing.
			Object.Destroy(this);
		}
	}
}
