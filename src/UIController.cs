/*
 * Shows or hides the heal screen and fills its bar while the player drinks a potion.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
	private static UIController instance;

	public GameObject healthPackScreen;
	public SimpleBarFill healthPackBar;

	public static UIController Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<UIController>();
			return instance;
		}
	}

	public void HealthPackScreen(bool show)
	{
		healthPackScreen.SetActive(show);
	}

	public void HealthPackBar(float progress)
	{
		healthPackBar.Fill(progress);
	}
}
