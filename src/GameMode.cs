/*
 * Runs the mode stored in PlayerPrefs "GameMode": 0 is a single duel, 1 is nine rounds against one
 * enemy at a time, and 2 is endless survival capped by BotSpawner. Awake reads the mode and, on a
 * mode's first play, shows its tutorial, which Start pauses. Update drives spawning for each mode,
 * the survival clock, timed rewards, ads and pot drops. NoticeKill takes every enemy death and
 * grants XP, round rewards and the win. SetNewbornAiStats scales each new enemy to the player's
 * weapon and to the kills so far.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameMode : MonoBehaviour {

    private static GameMode instance;

    public GameObject[] tutorials;
    public Text timedRewards;
    public GameObject topPanel;
    public VictoryManager vm;

    private int modeId;
    private Text topPanelText;
    private int killCount; // mode 1, 2
    private float hideTimer = -1; // mode 1,2
    private float usefulTimer = -1; // mode 2

    private bool isTutorialPause;
    private float potTimer;
    private float startTimer;

    public int modeXpForKill
    {
        // Modes 0 and 1 give 1 XP per kill, and survival gives 2.
        get { return modeId < 2 ? 1 : 2; }
    }
    
    public static GameMode Instance
    {
        get {
            if (instance == null)
                instance = FindObjectOfType<GameMode>();
            return instance;
        }
    }

    void Awake() {
        modeId = PlayerPrefs.GetInt("GameMode", 0);
        // The tutorial flag is stored per mode, and tutorials is indexed by modeId, so each mode
        // shows its tutorial until EndTutorial saves the flag.
        if(PlayerPrefs.GetInt("Tutorialed_" + modeId, 0) == 0) {
            isTutorialPause = true;
            tutorials[modeId].SetActive(true);
        }

        killCount = 0;
        startTimer = 0;

        topPanel.SetActive(false);
        timedRewards.transform.parent.gameObject.SetActive(false);
    }

    void Start() {
        if(modeId == 0) {
            BotSpawner.Instance.SpawnBot();
        }

        if(modeId != 0) {
            topPanel.SetActive(true);
            topPanelText = topPanel.GetComponentInChildren<Text>();
            topPanelText.text = modeId == 1 ? "0 / 9" : "00 : 00";
        }

        if(isTutorialPause) {
            // Freezes the game until EndTutorial sets the time scale back to 1; timers driven by
            // deltaTime do not run meanwhile.
            Time.timeScale = 0;
        }

        // Integer Random.Range excludes its upper bound, so the first pot comes after 20 to 29
        // seconds and later pots every 30 to 39.
        potTimer = UnityEngine.Random.Range(20, 30);
    }

    void Update() {
        if(modeId == 1) {
            BotSpawner.Instance.SpawnBotIfNone();
        }

        // A value of -1 means no banner is pending; a reward sets 4, and the banner hides once it
        // runs out.
        if(hideTimer > 0) {
            hideTimer -= Time.deltaTime;
            if(hideTimer <= 0)
                timedRewards.transform.parent.gameObject.SetActive(false);
        }

        if(modeId == 2) {
            BotSpawner.Instance.SpawnBotIfNotMax();

            // Timer
            startTimer += Time.deltaTime;
            int time = Mathf.FloorToInt(startTimer);
            string minutes = (time / 60).ToString("00");
            string seconds = (time % 60).ToString("00");
            topPanelText.text = minutes + " : " + seconds;

            if(usefulTimer > 0)
                usefulTimer -= Time.deltaTime;

            // The whole-second value stays a multiple of 60 across many frames, so usefulTimer is
            // set to 3 to block repeats: at 60.1s, time is 60, one reward is paid, and the 3s
            // guard outlasts second 60.
            if(time > 0 && (time % 60) == 0 && usefulTimer <= 0) {
                usefulTimer = 3;
                SurvivalReward();
                // Every second minute, with a mercy time of 30: the ad shows only when
                // timeFromLastAds exceeds 30.
                if((time % 120) == 0)
                    FindObjectsOfType<AdsGladiator>().FirstOrDefault(g => g.delayTimer <= 0)?.ExecuteNow(30);
            }

            potTimer -= Time.deltaTime;
            if(potTimer < 0) {
                potTimer = UnityEngine.Random.Range(30, 40);
                BotSpawner.Instance.SpawnPot();
            }
        }

    }

    public void NoticeKill() {
        killCount++;
        // Every mode earns XP per kill, and it is saved at the end of this method.
        ShopManager.Instance.xp += modeXpForKill;

        if(modeId == 0) {
            Win();
        }

        if(modeId == 1) {
            topPanelText.text = killCount + " / 9";
            // The ninth kill wins; kills one to eight each pay a round reward instead.
            if(killCount == 9) {
                Win();
            }
            else {
                GladiatorReward();
            }
        }

        ShopManager.Instance.SavePlayerPrefs();
    }
    
    public void EndTutorial() {
        PlayerPrefs.SetInt("Tutorialed_" + modeId, 1);
        tutorials[modeId].SetActive(false);
        isTutorialPause = false;
        Time.timeScale = 1;
    }

    public void SetNewbornAiStats(AiController fighter) {
        if(modeId == 0) {
            // Health grows with weapon damage: damage 5 gives (10 + 4.5 to 5.5) * 13, that is
            // 188.5 to 201.5. Damage uses integer division, so 90 to 109 divided by 12 gives 7 to
            // 9.
            fighter.healthMaximum = (10 + UnityEngine.Random.Range(playerControl.Instance.currentWeapon.damage - 0.5f, playerControl.Instance.currentWeapon.damage + 0.5f)) * 13;
            fighter.wpDamage = UnityEngine.Random.Range(90, 110) / 12;
        }
        if(modeId == 1 || modeId == 2) {
            // The first enemy gets randomStats 0 and later ones get 0 to killCount. With 3 kills
            // and randomStats 1, health is multiplied by 11 and damage is 90 to 109 divided by 13,
            // giving 6 to 8.
            var randomStats = killCount == 0 ? 0 : UnityEngine.Random.Range(0, killCount + 1);
            fighter.healthMaximum = (10 + UnityEngine.Random.Range(playerControl.Instance.currentWeapon.damage - 0.5f, playerControl.Instance.currentWeapon.damage + 0.5f)) * (10 + randomStats);
            fighter.wpDamage = UnityEngine.Random.Range(90, 110) / Mathf.Max(1, 15 + randomStats - killCount);
        }
    }

    // mode 1
    void GladiatorReward() {
        // killCount is already incremented here, so with 3 kills and tier4_finish 10 the reward is
        // 45 + 15 + 10 = 70.
        int reward = 45 + 5 * killCount + ArenaUpgrades.Instance.tier4_finish;
        FindObjectOfType<ShopManager>().money += reward;
        timedRewards.text = "You win the round!" + '\n' + "Reward: " + reward;
        hideTimer = 4;
        timedRewards.transform.parent.gameObject.SetActive(true);
    }
    // mode 2
    void SurvivalReward() {
        int reward = 75 + ArenaUpgrades.Instance.tier4_finish;
        FindObjectOfType<ShopManager>().money += reward;
        timedRewards.text = "Survived for a minute!" + '\n' + "Reward: " + reward;
        hideTimer = 4;
        timedRewards.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Called only from NoticeKill in modes 0 and 1, so only those two reward branches are set.
    /// </summary>
    void Win() {
        if(modeId == 0) {
            vm.SetGoldReward(0);
            vm.SetXpReward(10);
        }
        else if(modeId == 1) {
            vm.SetGoldReward(300);
            vm.SetXpReward(10);
        }

        GameManager.Instance.PopupWin.SetActive(true);
        // Uses the default mercy time of 0, so the ad shows when timeFromLastAds is above zero.
        FindObjectsOfType<AdsGladiator>().FirstOrDefault(g => g.delayTimer <= 0)?.ExecuteNow();
    }

}
