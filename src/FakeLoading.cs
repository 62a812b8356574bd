/*
 * Fills a progress bar and percentage text at a randomly varying speed, then loads the Menu scene
 * once accumulated time passes FakeLoadingTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class FakeLoading : MonoBehaviour
{
	public Image ProgressBar;
	public Text Progress;
	
	public float FakeLoadingTime = 3;

	private float percent;
	
	private float time;
	private float speed;
	private float speedTimer;

	void Awake()
	{
		time = 0;
	}
	
	void Update()
	{
		// speed starts at 0, so the bar holds still until the first reroll; later rerolls land
		// between 0.1 and 3 at irregular intervals.
		speedTimer += Time.deltaTime * Random.Range(0.25f, 1.5f);
		if(speedTimer > 1)
		{
			speed = Random.Range(0.1f, 3);
			speedTimer = 0;
		}

		time += Time.deltaTime * speed;
		
		percent = time / FakeLoadingTime;
		
		ProgressBar.fillAmount = percent;
		Progress.text = "LOADING..." + (int)(100 * percent) + "%";
		
		if(time > FakeLoadingTime)
			Application.LoadLevel("Menu");
	}
}
