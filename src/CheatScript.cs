/*
 * Cheat actions: Reset deletes all saved PlayerPrefs, restores the time scale to 1 and reloads
 * scene 0; Money adds 500 gold and XP levels the player up, and each of these then saves.
 */
using UnityEngine;

public class CheatScript : MonoBehaviour {

    public void Reset()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Time.timeScale = 1;
        Application.LoadLevel(0);
    }

    public void Money() {
        ShopManager.Instance.money += 500;
        ShopManager.Instance.SavePlayerPrefs();
    }

    public void XP() {
        ShopManager.Instance.CheatLevelUP();
        ShopManager.Instance.SavePlayerPrefs();
    }
}
