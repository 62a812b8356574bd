/*
 * Level-select button that stores its LevelNumber as levelCurrent before loading the Game scene,
 * and shows its lock state and star count.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
	public int LevelNumber;
	public Text TextLevelNumber;
	public Sprite SpriteButtonOpened;
	public Sprite SpriteButtonLocked;
	public GameObject[] StarsOpened;
	public GameObject[] StarsLocked;

	public void LoadLevel()
	{
        Time.timeScale = 1;
        PlayerPrefs.SetInt("levelCurrent",LevelNumber);
        Debug.Log("<color=yellow><b>Уровень "+LevelNumber.ToString()+" загружен</b></color>");
        Application.LoadLevel("Game");
	}

	public void SetStars(int n)
	{
		// -1 marks a locked level: locked sprite, all six star objects hidden, button disabled and
		// no number shown. Otherwise n stars show as opened; e.g. n = 2 hides StarsLocked[0..1],
		// shows StarsOpened[0..1] and hides StarsOpened[2].
		if(n == -1)
		{
			GetComponent<Image>().sprite = SpriteButtonLocked;
			for(int i = 0; i < 3; i++)
			{
				StarsOpened[i].SetActive(false);
				StarsLocked[i].SetActive(false);
			}
			GetComponent<Button>().enabled = false;
			TextLevelNumber.text = string.Empty;
		}
		else
		{
			GetComponent<Image>().sprite = SpriteButtonOpened;
			
			for(int i = 0; i <= n - 1; i++)
				StarsLocked[i].SetActive(false);
			
			for(int i = 0; i < n; i++)
				StarsOpened[i].SetActive(true);
			
			for(int i = n; i < 3; i++)
				StarsOpened[i].SetActive(false);

            TextLevelNumber.text = LevelNumber.ToString();
		}

	}
}
