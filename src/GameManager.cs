/*
 * Runs the game scene through a lazily found Instance. Button handlers set Time.timeScale before
 * loading a scene or showing a popup. Start and Update keep random tracks from musics playing.
 * Update copies ScoresOnCurrentLevel into TextScores every frame. PlaySound plays clips from
 * sounds through soundManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class GameManager: MonoBehaviour
{
	private static GameManager instance;

	[Header("Игровые параметры")]

	public int ScoresOnCurrentLevel = 0;

    [Header("GUI")]

    public GameObject PopupPause;
    public GameObject PopupWin;
    public GameObject PopupLose;
    public GameObject PopupShop;
    public GameObject[] StarsEnabled;
    public GameObject[] StarsDisabled;
    public Text TextScores;
    public Text winText;
    public Text goldEarnedText;

    [Header("-----=Level=-----")]
	public int gameMode;
	public int levelCurrent = 0;
	public int levelMax;
	public GameObject[] levelArray;

	public AudioClip[] musics;
	public AudioSource soundManager;
	public AudioClip[] sounds;

	public int gameDifficulty = 0;

	/// <summary>
	/// Finds the first GameManager in the scene on first access and caches it; it stays null while
	/// no such component exists.
	/// </summary>
	static public GameManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<GameManager>();
			}
			
			return instance;
		}
	}

    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }

    public void ButtonRestart()
    {
        // timeScale survives scene loads, so it is reset here; otherwise a paused or lost game
        // would reload frozen at 0.
        Time.timeScale = 1;
        Application.LoadLevel("Game");
    }
	
	public void ButtonNextLevel()
	{
        Debug.Log("<color=yellow><b>Уровень "+(PlayerPrefs.GetInt("levelCurrent") + 1).ToString()+" загружен</b></color>");
        Time.timeScale = 1;
        Application.LoadLevel("Game");
	}

    public void SoundPlay(string s)
    {
        GameObject.Find(s).GetComponent<AudioSource>().Play();        
    }

	public void ButtonMainMenu()
	{
        Time.timeScale = 1;
        Application.LoadLevel("Menu");
	}

	public void ButtonPause(bool pauseOn)
	{
        if (pauseOn)
        {
            Time.timeScale = 0;
            PopupPause.SetActive(true);

            // The pause count is kept in PlayerPrefs across sessions. On every third pause (3, 6,
            // 9, ...) the first AdsGladiator whose delayTimer is at most 0 gets ExecuteAfter(4.5f,
            // null); the ?. skips the call when none qualifies.
            var adcount = PlayerPrefs.GetInt("pauseAds") + 1;
            if (adcount % 3 == 0)
                FindObjectsOfType<AdsGladiator>().FirstOrDefault(g => g.delayTimer <= 0)?.ExecuteAfter(4.5f, null);
            PlayerPrefs.SetInt("pauseAds", adcount);
        }
		else
        {
            Time.timeScale = 1;
            PopupPause.SetActive(false);
        }

	}

	public void ButtonShop()
	{
        Time.timeScale = 0;
	}

	public void Lose()
	{
        Time.timeScale = 0;
	}


    void Awake()
	{

        Time.timeScale = 1;
		ScoresOnCurrentLevel = 0;
		levelCurrent = PlayerPrefs.GetInt("levelCurrent", 0);
		levelCurrent = 1;
    }

    public playerControl pl;

    void Start()
    {
        GetComponent<AudioSource>().PlayOneShot(musics[Random.Range(0, musics.Length)]);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            pl.NewLife();
        }

        // When the current track ends, another one is picked at random from musics, and it may be
        // the same clip again.
        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().PlayOneShot(musics[Random.Range(0, musics.Length)]);
        }

        TextScores.text = ScoresOnCurrentLevel.ToString();

        ftimer += Time.unscaledDeltaTime;
    }

    float ftimer;

    /// <summary>
    /// idSound indexes sounds, and val is the volume scale passed to PlayOneShot.
    /// </summary>
    public void PlaySound(int idSound, float val = 1)
    {
        soundManager.PlayOneShot(sounds[idSound], val);        
    }

	public void ResetGame()
	{
        // Deletes every saved key, including level, shop and ad-count data, then reloads scene
        // index 0 at normal time scale.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();

        Time.timeScale = 1;
        Application.LoadLevel(0);
	}
}
