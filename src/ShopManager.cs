/*
 * Holds the player's persistent progress and shop state: level, sp, xp, money, smoke and potion
 * counts, stat levels and per-weapon prices, where a price of 0 marks an owned weapon. Start finds
 * the Player-tagged object, then LoadPlayerPrefs reads everything and equips the saved weapon.
 * Each purchase subtracts money and calls SavePlayerPrefs. Update refreshes the money text and,
 * while ShopIsActive, the weapon panel. LevelUp turns xp into levels and sp using xpBarriers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Entry i is the XP spent to go from level i to i+1. It is subtracted on level-up, not
    /// cumulative, and its 10 entries cap the level at 10.
    /// </summary>
    public readonly int[] xpBarriers = { 10, 50, 100, 150, 200, 250, 300, 350, 400, 450 };

    private static ShopManager instance;

    public int playerLevel = 0;
    public int sp = 0;
    public int xp = 0;
    public int money = 0;

    public int[] weaponsPrice;
    public int healthLvl = 0;
    public int damageLvl = 0;
    public int staminaLvl = 0;

    static public ShopManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ShopManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Static entry point working on Instance. When money is below price it changes nothing and
    /// returns false; otherwise it deducts, saves everything and returns true.
    /// </summary>
    static public bool Buy(int price)
    {
        if (Instance.money >= price)
        {
            Instance.money -= price;
            PlayerPrefs.SetInt("money", Instance.money);
            Instance.SavePlayerPrefs();
            return true;
        }
        return false;
    }

    public int weaponIdInShop = 0;
    public bool ShopIsActive = false;
    public int smokeAmount;
    public int potionAmount;
    [Header("-----=Image=-----")]
    public Sprite[] weaponsImage;
    public Image wpImage;
    public Image moneyIcon;
    [Header("-----=Text=-----")]

    public Text shopMoneyText;
    public Text gameMoneyText;
    public Text wpPriceText;
    public Text btnBuy;
    public Text damageInfo;
    public SimpleBarFill damageBar;
    public Text smokeBombAmount;
    public Text healthPotionAmount;


    GameObject player;
    GameManager gm;

    public Animator anim;         //Animator of shop Place
    public GameObject smoke;       //Particle system of smoke
    public AudioClip ss;          //Activate smoke
    public AudioClip ss2;         //Load smoke

    void Awake()
    {
    }
    public void ActiveShop()
    {
        ShopIsActive = true;
    }

    public void SelectMode(int mode)
    {
        PlayerPrefs.SetInt("GameMode", mode);
        PlayerPrefs.Save();
        Application.LoadLevel(1);
    }

    void Start()
    {
        gm = GetComponent<GameManager>();
        // The player is found by tag, and LoadPlayerPrefs, SavePlayerPrefs, BuyWeapon and the shop
        // part of Update all read its playerControl, so a Player-tagged object must exist before
        // Start.
        player = GameObject.FindGameObjectWithTag("Player");
        LoadPlayerPrefs();
    }

    public void LoadPlayerPrefs()
    {
        playerLevel = PlayerPrefs.GetInt("pLevel", 0);
        sp = PlayerPrefs.GetInt("sp", 0);
        xp = PlayerPrefs.GetInt("xp", 0);
        money = PlayerPrefs.GetInt("money", 0);
        smokeAmount = PlayerPrefs.GetInt("smoke");
        potionAmount = PlayerPrefs.GetInt("potion");

        // The saved weapon is applied to the player before prices load, defaulting to weapon 0.
        player.GetComponent<playerControl>().weaponID = PlayerPrefs.GetInt("weaponID", 0);
        player.GetComponent<playerControl>().ChangeWeapon();

        // The inspector price only serves as the default for an unsaved slot, so a weapon saved at
        // price 0 stays owned across restarts.
        for (int i = 0; i < weaponsPrice.Length; i++)
        {
            weaponsPrice[i] = PlayerPrefs.GetInt("weaponPrice" + i, weaponsPrice[i]);
        }

        healthLvl = PlayerPrefs.GetInt("healthLvl", 0);
        damageLvl = PlayerPrefs.GetInt("damageLvl", 0);
        staminaLvl = PlayerPrefs.GetInt("staminaLvl", 0);
    }

    public void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt("pLevel", playerLevel);
        PlayerPrefs.SetInt("sp", sp);
        PlayerPrefs.SetInt("xp", xp);
        PlayerPrefs.SetInt("money", money);
        PlayerPrefs.SetInt("smoke", smokeAmount);
        PlayerPrefs.SetInt("potion", potionAmount);

        PlayerPrefs.SetInt("weaponID", player.GetComponent<playerControl>().weaponID);  //current Weapon

        for (int i = 0; i < weaponsPrice.Length; i++)                                         //All Weapons
        {
            PlayerPrefs.SetInt("weaponPrice" + i, weaponsPrice[i]);
        }

        PlayerPrefs.SetInt("healthLvl", healthLvl);
        PlayerPrefs.SetInt("damageLvl", damageLvl);
        PlayerPrefs.SetInt("staminaLvl", staminaLvl);
        PlayerPrefs.Save();
        money = PlayerPrefs.GetInt("money");
    }

    void Update()
    {
        // Scene index 0 is skipped, so gameMoneyText is only updated in later scenes.
        if (Application.loadedLevel > 0)
        {
            gameMoneyText.text = money.ToString();
        }

        if (ShopIsActive)
        {
            healthPotionAmount.text = potionAmount.ToString();
            var damage = player.GetComponent<playerControl>().weapons[weaponIdInShop].damage;
            damageInfo.text = "DAMAGE: " + damage.ToString();

            // The bar receives damage / 16; e.g. damage 8 passes 0.5.
            damageBar.Fill(damage / 16f);

            shopMoneyText.text = money.ToString();
            // Price above 0 shows BUY. At 0 the weapon is owned: it shows SELECT if another weapon
            // is equipped, or a greyed, disabled SELECTED if it is the equipped one.
            if (weaponsPrice[weaponIdInShop] > 0)
            {
                wpPriceText.text = "PRICE: " + weaponsPrice[weaponIdInShop].ToString();
                btnBuy.text = "BUY";
                btnBuy.transform.parent.GetComponent<Button>().interactable = true;
                btnBuy.color = new Color(btnBuy.color.r, btnBuy.color.g, btnBuy.color.b, 1);
            }
            else
            {
                wpPriceText.text = "BOUGHT";
                if (weaponIdInShop != player.GetComponent<playerControl>().weaponID)
                {
                    btnBuy.text = "SELECT";
                    btnBuy.color = new Color(btnBuy.color.r, btnBuy.color.g, btnBuy.color.b, 1);
                    btnBuy.transform.parent.GetComponent<Button>().interactable = true;
                }
                else
                {
                    btnBuy.text = "SELECTED";
                    btnBuy.color = new Color(btnBuy.color.r, btnBuy.color.g, btnBuy.color.b, 0.5f);
                    btnBuy.transform.parent.GetComponent<Button>().interactable = false;

                }
            }
        }
    }


    /// <summary>
    /// id 0 buys a health potion for 150, and any other id buys a smoke bomb for 100. With too
    /// little money nothing happens.
    /// </summary>
    public void BuyItem(int id)
    {
        // BUY HEALTH
        if (id == 0)
        {
            if (money >= 150)
            {
                money -= 150;

                potionAmount += 1;

                SavePlayerPrefs();
                LANRIDORFlurry.Instance.pSetEventStr("buyHealthPotion");

            }
        }
        // BUY SMOKE
        else
        {
            if (money >= 100)
            {
                money -= 100;

                smokeAmount += 1;

                SavePlayerPrefs();
                LANRIDORFlurry.Instance.pSetEventStr("buySmokeBomb");

            }
        }


    }

    public void OpenShop()
    {
        // Browsing starts at the saved weapon, read from PlayerPrefs rather than from the player,
        // so it depends on an earlier save.
        weaponIdInShop = PlayerPrefs.GetInt("weaponID");
        wpImage.sprite = weaponsImage[weaponIdInShop];
        if (weaponsPrice[weaponIdInShop] > 0)
        {
            wpPriceText.text = "PRICE: " + weaponsPrice[weaponIdInShop].ToString();
            btnBuy.text = "BUY";
        }
        else
        {
            btnBuy.text = "SELECT";
            wpPriceText.text = "SELECT";
        }
    }

    public void CloseShop()
    {
        ShopIsActive = false;
    }

    public void ChangeWeapon(int side)
    {
        // The index wraps at both ends for steps of ±1; e.g. with 5 weapons, 4 + 1 becomes 0 and 0
        // − 1 becomes 4.
        weaponIdInShop += side;
        if (weaponIdInShop >= weaponsPrice.Length) weaponIdInShop = 0;
        if (weaponIdInShop < 0) weaponIdInShop = weaponsPrice.Length - 1;
        wpImage.sprite = weaponsImage[weaponIdInShop];

        // Browsing also saves, so every field, including the equipped weapon ID, is written again.
        SavePlayerPrefs();
    }

    public void BuyWeapon()
    {
        // Owned weapons pass this check at price 0, so this path also handles SELECT. It deducts
        // nothing, equips the weapon and keeps the price at 0.
        if (money >= weaponsPrice[weaponIdInShop])
        {
            money -= weaponsPrice[weaponIdInShop];

            player.GetComponent<playerControl>().weaponID = weaponIdInShop;
            player.GetComponent<playerControl>().ChangeWeapon();

            // Setting the price to 0 is what marks the weapon as owned for Update, OpenShop and
            // later loads.
            weaponsPrice[weaponIdInShop] = 0;

            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", "id = " + weaponIdInShop);

            // The same ad trigger as pausing: the first AdsGladiator whose delayTimer is at most
            // 0, if any.
            FindObjectsOfType<AdsGladiator>().FirstOrDefault(g => g.delayTimer <= 0)?.ExecuteAfter(4.5f, null);

            SavePlayerPrefs();
        }
    }


    /// <summary>
    /// Grants one level and 2 sp without spending XP or saving, and is capped at level 10.
    /// </summary>
    public void CheatLevelUP()
    {
        if (playerLevel > 9)
        {
            return;
        }

        playerLevel += 1;
        sp += 2;
    }

    /// <summary>
    /// Example: level 0 with xp 65 subtracts 10 to reach level 1 with 55, then 50 to reach level 2
    /// with 5. That is below 100, so it stops with sp +4 and returns true. It returns false at
    /// level 10 or when xp is under the next barrier, and it does not save.
    /// </summary>
    public bool LevelUp()
    {
        if (playerLevel > 9)
        {
            return false;
        }

        if (xp < xpBarriers[playerLevel])
            return false;

        while (playerLevel < xpBarriers.Length && xp >= xpBarriers[playerLevel])
        {
            xp -= xpBarriers[playerLevel];
            playerLevel += 1;
            sp += 2;
        }

        return true;
    }

    /// <summary>
    /// Returns 0 at the maximum level; otherwise the XP still missing, never negative.
    /// </summary>
    public int xpToNextLevel()
    {
        if (playerLevel >= xpBarriers.Length)
            return 0;

        return Mathf.Max(0, xpBarriers[playerLevel] - xp);
    }
}
