/*
 * Whenever it is enabled, shows the player's level and the XP needed to reach the next level, or
 * "-" once the level is above 9.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelXpForShop : MonoBehaviour {

    public Text level;
    public Text xp;

    void OnEnable() {
        level.text = ShopManager.Instance.playerLevel.ToString();
        if(ShopManager.Instance.playerLevel > 9) {
            xp.text = "-";
        }
        else {
            xp.text = ShopManager.Instance.xpToNextLevel().ToString();
        }
    }
}
