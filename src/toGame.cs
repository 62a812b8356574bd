/*
 * Loads level 1 as soon as it is enabled and fades its image toward opaque black, reaching full
 * alpha after two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class toGame : MonoBehaviour
{
	private float alpha;
	private Image im;
	
	void Start ()
	{
	   im = GetComponent<Image>();
	
	}
	void OnEnable()
	{
		Application.LoadLevel (1);
	}
	void Update ()
	{		
		alpha += Time.deltaTime/2;
		im.color = new Color(0,0,0,alpha);
	}
}
