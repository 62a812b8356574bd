/*
 * Shows end-of-fight rewards and credits them to ShopManager. Gold is added only when nonzero, XP
 * always, and levelUp appears when LevelUp reports a gain. Neither method saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class VictoryManager : MonoBehaviour
{
	public Text goldReward;
	public Text xpReward;
	public GameObject levelUp;

    public void SetGoldReward(int amount)
    {
        if (amount == 0)
        {
            goldReward.text = string.Empty;
        }
        else
        {
            goldReward.text = amount + " Gold";

            ShopManager.Instance.money += amount;
        }
    }

    public void SetXpReward(int amount)
    {
        xpReward.text =  amount + " XP";
        ShopManager.Instance.xp += amount;
        levelUp.SetActive(ShopManager.Instance.LevelUp());
    }
}
