/*
 * Main-menu controller. Awake writes LevelMax into PlayerPrefs, seeds the sound and scores
 * defaults, and syncs the audio listener and sound icon. Start calls ShopManager.Instance.LevelUp
 * so stored XP is turned into levels. The level buttons store levelCurrent, show a loading label
 * and load the Game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{	
	[Header("GUI")]
	
	public GameObject PopupMainMenu;
	public GameObject PopupLevels;
	public GameObject PopupOptions;
	public GameObject TextLoading;
    public GameObject TextLoadingLevel;

    [Header("Кнопка Звук Вкл/Выкл")]

    public Image ImageSoundButton;
    public Sprite SoundEnabled;
    public Sprite SoundDisabled;

    [Header("Кнопки выбора уровня")]

    public GameObject PanelLevels;
	public GameObject LevelButton;
	public LevelButton[] LevelButtons;

	[Header("Главная камера")]

	public Camera CameraMain;
	public AudioListener CameraAudioListener;

	[Header("Игровые параметры")]

	public int LevelMax = 6;

	public Animator anim;

    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }

    public void btnQuit()
    {
        Application.Quit();
    }

    public void btnStart()
    {
        Time.timeScale = 1;

        // levelMax was just written from LevelMax by PlayerPrefsLoad. With LevelMax 1, Start goes
        // straight to level 1; otherwise it opens level selection.
        if (PlayerPrefs.GetInt("levelMax") == 1)
        {
            PlayerPrefs.SetInt("levelCurrent", 1);
            TextLoading.SetActive(true);
            Application.LoadLevel("Game");
        }
        else
        {   
            PopupMainMenu.SetActive(false);
            PopupLevels.SetActive(true);
        }

    }

    public void btnLevel(int n)
    {
        Debug.Log("<color=yellow><b>Уровень " + n.ToString() + " загружен</b></color>");
        Time.timeScale = 1;
		
        PlayerPrefs.SetInt("levelCurrent", n);
        TextLoadingLevel.SetActive(true);
        Application.LoadLevel("Game");
    }

	public void PlayerPrefsLoad()
	{
		// levelMax is overwritten on every load, while sound and scores are only set when the key
		// is missing.
		PlayerPrefs.SetInt("levelMax", LevelMax);

		if(!PlayerPrefs.HasKey("sound"))
			PlayerPrefs.SetInt("sound",1);

		if(!PlayerPrefs.HasKey("scores"))
			PlayerPrefs.SetInt("scores",0);

		// A stored sound value of 1 means the listener is enabled, and any other value means
		// muted.
		CameraAudioListener.enabled=PlayerPrefs.GetInt("sound")==1;
		ImageSoundButton.sprite = CameraAudioListener.enabled ? SoundEnabled : SoundDisabled;
	}

  public void btnSoundOnOff()
    {

        bool soundOn;

        // Only a stored 0 counts as off; any other value is treated as on and switched to 0.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            PlayerPrefs.SetInt("sound", 1);
            soundOn = true;
            ImageSoundButton.sprite = SoundEnabled;
        }
        else
        {
            PlayerPrefs.SetInt("sound", 0);
            soundOn = false;
            ImageSoundButton.sprite = SoundDisabled;
        }

        // The listener toggled here is looked up by the object name "Main Camera", not through
        // CameraAudioListener.
        GameObject.Find("Main Camera").GetComponent<AudioListener>().enabled = soundOn;
    }

    void Awake()
    {
        PlayerPrefsLoad();
    }

    void Start()
    {
        // This needs a ShopManager in the menu scene; Instance finds it with FindObjectOfType.
        ShopManager.Instance.LevelUp();
    }

    float ftimer;

    void Update()
    {
        ftimer += Time.unscaledDeltaTime;
    }
	
	public void ResetGame()
	{
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();

        Application.LoadLevel(0);
	}
}
