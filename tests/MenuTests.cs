/*
 * Drives the menu scene through the Play and Host helpers: loading, level choice, sound, links,
 * progress reset, mode choice, the weapon, item and armour shops, skills, levels and cheats. Tests
 * call the menu's buttons and ShopManager methods directly, then check texts, sprite names, active
 * flags, PlayerPrefs and Application.loadedLevelName, running Host.Frame when a level load has to
 * take place. Reload loads "Menu" again by name and runs one frame. Many tests end by requiring
 * Host.Errors to be zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	static string Txt(string name)
	{
		return Play.Get<Text>(name).text;
	}

	static void Reload()
	{
		Application.LoadLevel("Menu");
		Host.Frame();
	}

	[Fact]
	public void J1_Loading()
	{
		Play.Scene(0);
		// After 1.6 seconds the bar is partly filled and the text floors its percent: a fill of
		// 0.437 reads "LOADING...43%".
		Host.Wait(1.6f);
		var bar = Play.Get<Image>("ProgressBar").fillAmount;
		Assert.InRange(bar, 0.01f, 1);
		Assert.Equal("LOADING..." + (int)(100 * bar) + "%", Txt("Progress"));
		Host.Wait(8);
		Assert.Equal("Menu", Application.loadedLevelName);
		// Turning ToGame on and running one frame must load level 1.
		Play.Go("ToGame").SetActive(true);
		Host.Frame();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J2_StartAndLevelChoice()
	{
		Play.Scene(2);
		Play.Get<MenuManager>("MenuManager").btnStart();
		Assert.True(Play.Go("PopupLevels").activeSelf);
		Assert.False(Play.Go("PopupMainMenu").activeSelf);
		var locked = Play.Get<LevelButton>("Level3");
		// A star count of -1 locks the button: levelLocked sprite, Button disabled, empty number
		// and neither kind of star shown.
		locked.SetStars(-1);
		Assert.Equal("levelLocked", locked.GetComponent<Image>().sprite.name);
		Assert.False(locked.GetComponent<Button>().enabled);
		Assert.Equal("", Txt("Level3/Number"));
		Assert.False(Play.Go("Level3/Star1").activeSelf || Play.Go("Level3/StarLocked1").activeSelf);
		var level = Play.Get<LevelButton>("Level2");
		// Two stars show Star2 but neither Star3 nor StarLocked2, and the number text reads "2".
		level.SetStars(2);
		Assert.True(Play.Go("Level2/Star2").activeSelf);
		Assert.False(Play.Go("Level2/Star3").activeSelf || Play.Go("Level2/StarLocked2").activeSelf);
		Assert.Equal("2", Txt("Level2/Number"));
		// LoadLevel saves levelCurrent 2 and loads "Game" after a frame.
		level.LoadLevel();
		Host.Frame();
		Assert.Equal(2, PlayerPrefs.GetInt("levelCurrent"));
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void Start_OneLevelLoadsGame_BtnLevelSavesLevel()
	{
		Play.Scene(2);
		var menu = Play.Get<MenuManager>("MenuManager");
		// With LevelMax set to 1 and the prefs loaded again, btnStart skips the level list: it
		// shows TextLoading and saves levelCurrent 1 before any frame runs.
		menu.LevelMax = 1;
		menu.PlayerPrefsLoad();
		menu.btnStart();
		Assert.True(Play.Go("TextLoading").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("levelCurrent"));
		Host.Frame();
		Assert.Equal("Game", Application.loadedLevelName);
		Play.Scene(2);
		// btnLevel(3) shows TextLoadingLevel, and after the next frame levelCurrent is 3 and
		// "Game" is loaded.
		Play.Get<MenuManager>("MenuManager").btnLevel(3);
		Assert.True(Play.Go("TextLoadingLevel").activeSelf);
		Host.Frame();
		Assert.Equal(3, PlayerPrefs.GetInt("levelCurrent"));
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void J3_SoundOnOff()
	{
		Play.Scene(2);
		Assert.True(Play.Get<AudioListener>("Main Camera").enabled);
		// Turning sound off saves 0 and disables the camera's AudioListener; both the listener
		// state and the soundOff sprite survive a reload.
		Play.Get<MenuManager>("MenuManager").btnSoundOnOff();
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.False(Play.Get<AudioListener>("Main Camera").enabled);
		Reload();
		Assert.False(Play.Get<AudioListener>("Main Camera").enabled);
		// The null-conditional makes a missing sprite fail this assert with a message rather than
		// throw.
		Assert.Equal("soundOff", Play.Get<Image>("SoundButton").sprite?.name);
		Play.Get<MenuManager>("MenuManager").btnSoundOnOff();
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.True(Play.Get<AudioListener>("Main Camera").enabled);
		Assert.Equal("soundOn", Play.Get<Image>("SoundButton").sprite.name);
	}

	[Fact]
	public void J4_LinksAndQuit()
	{
		Play.Scene(2);
		var menu = Play.Get<MenuManager>("MenuManager");
		menu.OpenGameURL("https://a.example");
		Play.Get<YoutubeButton>("YoutubeButton").Click_YoutubeButton();
		menu.btnQuit();
		// The three calls print the last three output lines in call order, each link with the
		// "OpenURL " prefix.
		Assert.Equal("OpenURL https://a.example", Host.Output[^3]);
		Assert.StartsWith("OpenURL https://www.youtube.com/", Host.Output[^2]);
		Assert.Equal("Quit", Host.Output[^1]);
		Play.Arena(0);
		Play.Get<GameManager>("GameManager").OpenGameURL("https://b.example");
		Assert.Equal("OpenURL https://b.example", Host.Output[^1]);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J5_ResetProgress()
	{
		// Progress is reset three ways: from the arena pause menu, from the cheat panel with time
		// stopped by hand, and from the menu. The who string names the case in a failed assert.
		foreach (var who in new[] { "arena", "cheat", "menu" })
		{
			if (who == "arena")
			{
				Play.Arena(0);
				Play.Get<GameManager>("GameManager").ButtonPause(true);
			}
			else
			{
				Play.Scene(2);
				if (who == "cheat")
					Time.timeScale = 0;
			}
			ShopManager.Instance.money = 700;
			ShopManager.Instance.SavePlayerPrefs();
			if (who == "menu")
				Play.Get<MenuManager>("MenuManager").ResetGame();
			else if (who == "arena")
				Play.Get<GameManager>("GameManager").ResetGame();
			else
				Play.Get<CheatScript>("Cheats").Reset();
			// Each reset deletes the money key and leaves time running at once; after one frame
			// level 0 is loaded.
			Assert.False(PlayerPrefs.HasKey("money"), who);
			Assert.True(Time.timeScale == 1, who);
			Host.Frame();
			Assert.Equal(0, Application.loadedLevel);
		}
	}

	[Fact]
	public void J6_ModeChoice()
	{
		Play.Scene(2);
		// Mode 1 is saved under GameMode, the game loads, and the counter starts at "0 / 9".
		ShopManager.Instance.SelectMode(1);
		Host.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("GameMode"));
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal("0 / 9", Txt("TopText"));
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J7_WeaponShop()
	{
		Play.Scene(2);
		var shop = ShopManager.Instance;
		var pc = Play.Get<playerControl>("Player");
		shop.money = 700;
		shop.OpenShop();
		Assert.Equal("SELECT", Txt("BuyText"));
		shop.ActiveShop();
		// The weapon index wraps: -1 from 0 reaches the Spear (index 2), and +1 twice then reaches
		// the Axe (index 1). The index matches pc.weapons[2] showing Spear and weaponID 1 showing
		// Axe.
		shop.ChangeWeapon(-1);
		Host.Frame();
		Assert.Equal("Spear", Play.Get<Image>("WeaponImage").sprite.name);
		Assert.Equal("DAMAGE: 13", Txt("DamageInfo"));
		Assert.Equal("PRICE: 600", Txt("WeaponPrice"));
		Assert.Equal("BUY", Txt("BuyText"));
		Assert.Equal("700", Txt("ShopMoney"));
		shop.ChangeWeapon(1);
		shop.ChangeWeapon(1);
		// Buying the Axe takes 300 of 700, equips it in place of the Sword, and saves weaponPrice1
		// as 0 so it reads BOUGHT. Its ad line appears only 4.6 seconds later.
		shop.BuyWeapon();
		Host.Frame();
		Assert.Equal(400, shop.money);
		Assert.Equal(1, pc.weaponID);
		Assert.True(Play.Go("Axe").activeSelf);
		Assert.False(Play.Go("Sword").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("weaponID"));
		Assert.Equal(0, PlayerPrefs.GetInt("weaponPrice1"));
		Assert.Equal("BOUGHT", Txt("WeaponPrice"));
		Assert.Equal("SELECTED", Txt("BuyText"));
		Assert.DoesNotContain("Ad shown", Host.Output);
		Host.Wait(4.6f);
		Assert.Contains("Ad shown", Host.Output);
		shop.ChangeWeapon(-1);
		Host.Frame();
		Assert.Equal("SELECT", Txt("BuyText"));
		// Buying an owned weapon selects it again for free: weaponID goes back to 0 and money
		// stays 400.
		shop.BuyWeapon();
		Assert.Equal(0, pc.weaponID);
		Assert.Equal(400, shop.money);
		shop.CloseShop();
		shop.ChangeWeapon(-1);
		Host.Frame();
		Assert.Equal("BOUGHT", Txt("WeaponPrice"));
		// ChangeWeapon on the player equips the Spear directly, outside the shop.
		pc.ChangeWeapon(pc.weapons[2]);
		Assert.True(Play.Go("Spear").activeSelf);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void BuyWeapon_TwoWithinAdDelay_BothSaved()
	{
		Play.Scene(2);
		var shop = ShopManager.Instance;
		shop.money = 900;
		// With every ad put off by 9 seconds, two purchases in a row must both be saved: 900 pays
		// 300 for weapon 1 and 600 for weapon 2, leaving 0, and weaponID 2 is kept.
		foreach (var ad in Object.FindObjectsOfType<AdsGladiator>())
			ad.ExecuteAfter(9);
		shop.ChangeWeapon(1);
		shop.BuyWeapon();
		shop.ChangeWeapon(1);
		shop.BuyWeapon();
		Assert.Equal(0, PlayerPrefs.GetInt("money"));
		Assert.Equal(2, PlayerPrefs.GetInt("weaponID"));
	}

	[Fact]
	public void J8_PotionsAndSmokeBombs()
	{
		Play.Scene(2);
		var shop = ShopManager.Instance;
		shop.money = 250;
		// Item 0 costs 150 (250 to 100) and item 1 costs 100 (100 to 0), each saving one of its
		// kind.
		shop.BuyItem(0);
		Assert.Equal(100, shop.money);
		Assert.Equal(1, PlayerPrefs.GetInt("potion"));
		shop.BuyItem(1);
		Assert.Equal(0, PlayerPrefs.GetInt("money"));
		Assert.Equal(1, PlayerPrefs.GetInt("smoke"));
		Assert.Equal(1, shop.potionAmount);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void TooLittleMoney_BuysNothing()
	{
		Play.Scene(2);
		var shop = ShopManager.Instance;
		shop.money = 99;
		// Buy refuses a price above the money and changes nothing; every shop purchase below it
		// must fail too, leaving weaponPrice1 at 300.
		Assert.False(ShopManager.Buy(100));
		shop.BuyItem(0);
		shop.BuyItem(1);
		shop.ChangeWeapon(1);
		shop.BuyWeapon();
		Assert.Equal(99, shop.money);
		Assert.Equal(0, shop.potionAmount + shop.smokeAmount);
		Assert.Equal(0, Play.Get<playerControl>("Player").weaponID);
		Assert.Equal(300, PlayerPrefs.GetInt("weaponPrice1"));
		// A price equal to the money is allowed and saves 0.
		Assert.True(ShopManager.Buy(99));
		Assert.Equal(0, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void J9_ArmourShop()
	{
		Play.Scene(2);
		ShopManager.Instance.money = 300;
		var panel = Play.Go("ArmorShop");
		var shop = panel.GetComponent<ArmorShop>();
		// Opening the armour panel moves the player to (30, 0, 30) and the camera to (30, 0, 36)
		// and disables FollowIzometr; closing it puts both back.
		panel.SetActive(true);
		Assert.Equal(new Vector3(30, 0, 30), Play.Go("Player").transform.position);
		Assert.Equal(new Vector3(30, 0, 36), Play.Go("Main Camera").transform.position);
		Assert.False(Play.Get<FollowIzometr>("Main Camera").enabled);
		Assert.Equal("0", Txt("Bought0"));
		// Two steps forward show a price of 200, and one step back shows 100.
		shop.NextItem(0);
		shop.NextItem(0);
		Assert.Equal("200\nBUY", Txt("BtnBuy0/Price"));
		shop.PrevItem(0);
		Assert.Equal("100\nBUY", Txt("BtnBuy0/Price"));
		// The purchase takes 100, raises Bought0 to 1, fills mainBar and shows Helmet1. The helmet
		// stays on after the panel closes and in mode 0, where armorMaximum is 5.
		shop.BuyItem(0);
		Assert.Equal(200, ShopManager.Instance.money);
		Assert.Equal("1", Txt("Bought0"));
		Assert.Equal(1, shop.mainBar.Fill);
		Assert.True(Play.Go("Helmet1").activeSelf);
		panel.SetActive(false);
		Assert.Equal(Vector3.zero, Play.Go("Player").transform.position);
		Assert.True(Play.Get<FollowIzometr>("Main Camera").enabled);
		Assert.True(Play.Go("Helmet1").activeSelf);
		ShopManager.Instance.SelectMode(0);
		Host.Frame();
		Assert.True(Play.Go("Helmet1").activeSelf);
		Assert.Equal(5, Play.Get<playerControl>("Player").armorMaximum);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void ArmorShop_PadsPair_OnePriceBothPads()
	{
		Play.Scene(2);
		ShopManager.Instance.money = 149;
		var panel = Play.Go("ArmorShop");
		var shop = panel.GetComponent<ArmorShop>();
		panel.SetActive(true);
		// The pad pair costs 150: 149 buys nothing and leaves one index on RightPad, while 200
		// leaves 50. The one purchase saves "0,1" for both slots 1 and 2.
		shop.NextItem(1);
		shop.BuyItem(1);
		Assert.Equal("0", Txt("Bought1"));
		Assert.Single(Play.Get<Armor>("RightPad").indexes);
		ShopManager.Instance.money = 200;
		shop.BuyItem(1);
		Assert.Equal(50, ShopManager.Instance.money);
		Assert.Equal("0,1", PlayerPrefs.GetString("armorIndexes1"));
		Assert.Equal("0,1", PlayerPrefs.GetString("armorIndexes2"));
		Assert.True(Play.Go("LeftPad1").activeSelf && Play.Go("RightPad1").activeSelf);
	}

	[Fact]
	public void ArmorShop_BrowsedNotBought_NotWorn()
	{
		Play.Scene(2);
		ShopManager.Instance.money = 500;
		var panel = Play.Go("ArmorShop");
		panel.SetActive(true);
		// Browsing a helmet without buying it must not leave it on. A bought pad still gives an
		// armorMaximum of 5 in mode 0, with Helmet1 off.
		panel.GetComponent<ArmorShop>().NextItem(0);
		panel.SetActive(false);
		Assert.False(Play.Go("Helmet1").activeSelf);
		panel.SetActive(true);
		panel.GetComponent<ArmorShop>().NextItem(2);
		panel.GetComponent<ArmorShop>().BuyItem(2);
		panel.SetActive(false);
		ShopManager.Instance.SelectMode(0);
		Host.Frame();
		Assert.False(Play.Go("Helmet1").activeSelf);
		Assert.Equal(5, Play.Get<playerControl>("Player").armorMaximum);
	}

	[Fact]
	public void J10_Skills()
	{
		Play.Scene(2);
		ShopManager.Instance.playerLevel = 1;
		ShopManager.Instance.sp = 2;
		// With 2 points at level 1, only Skill_1_1 offers its plus. Improving it to "1 / 3" spends
		// a point and opens Skill_2_1 but not Skill_1_2.
		Play.Go("Skills").SetActive(true);
		Assert.Equal("0 / 3", Txt("Skill_1_1/Amount"));
		Assert.True(Play.Go("Skill_1_1/Plus").activeSelf);
		Assert.False(Play.Go("Skill_2_1/Plus").activeSelf);
		Play.Get<SkillElement>("Skill_1_1").SelfImprove();
		Assert.Equal("1 / 3", Txt("Skill_1_1/Amount"));
		Assert.Equal(1, PlayerPrefs.GetInt("sp"));
		Assert.False(Play.Go("Skill_1_2/Plus").activeSelf);
		Assert.True(Play.Go("Skill_2_1/Plus").activeSelf);
		// The three Point images show filled, opened and blocked sprites in order.
		Assert.Equal("filled", Play.Get<Image>("Point0").sprite.name);
		Assert.Equal("opened", Play.Get<Image>("Point1").sprite.name);
		Assert.Equal("blocked", Play.Get<Image>("Point2").sprite.name);
		Play.Get<SkillElement>("Skill_2_2").SelfClick();
		Assert.Equal("Improve armor by 25/50/100%", Txt("Description"));
		// In mode 0 the improved skill gives the player a healthMaximum of 110.
		ShopManager.Instance.SelectMode(0);
		Host.Frame();
		Assert.Equal(110, Play.Get<playerControl>("Player").healthMaximum);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void Skills_PlusShownOnlyWhenAllowed_ImproveLimits()
	{
		Play.Scene(2);
		PlayerPrefs.SetInt("skill_1_1", 3);
		PlayerPrefs.SetInt("skill_4_1", 1);
		ShopManager.Instance.sp = 0;
		// With no points, the panel hides Skill_2_1's plus; it is closed and opened again after sp
		// changes, so the plus buttons show the new count.
		Play.Go("Skills").SetActive(true);
		Assert.False(Play.Go("Skill_2_1/Plus").activeSelf);
		Play.Go("Skills").SetActive(false);
		ShopManager.Instance.sp = 2;
		Play.Go("Skills").SetActive(true);
		// Pluses are hidden on maxed and closed skills and shown on Skill_2_1 and Skill_5_1.
		Assert.False(Play.Go("Skill_1_1/Plus").activeSelf);
		Assert.False(Play.Go("Skill_1_2/Plus").activeSelf);
		Assert.True(Play.Go("Skill_2_1/Plus").activeSelf);
		Assert.False(Play.Go("Skill_3_1/Plus").activeSelf);
		Assert.True(Play.Go("Skill_5_1/Plus").activeSelf);
		// Improving a skill already at 3 of 3 changes neither the pref nor sp. Skill_5_1 tops out
		// at 1 / 1, and with sp 0 Skill_2_1 stays at 0.
		Play.Get<SkillElement>("Skill_1_1").SelfImprove();
		Assert.Equal(3, PlayerPrefs.GetInt("skill_1_1"));
		Assert.Equal(2, ShopManager.Instance.sp);
		Play.Get<SkillElement>("Skill_5_1").SelfImprove();
		Assert.Equal("1 / 1", Txt("Skill_5_1/Amount"));
		Assert.False(Play.Go("Skill_5_1/Plus").activeSelf);
		ShopManager.Instance.sp = 0;
		Play.Get<SkillElement>("Skill_2_1").SelfImprove();
		Assert.Equal(0, PlayerPrefs.GetInt("skill_2_1"));
	}

	[Fact]
	public void J11_LevelAndXp()
	{
		Play.Scene(2);
		// Saved xp 65 shows level "2" with "95" in the Xp text and 4 skill points after a reload.
		PlayerPrefs.SetInt("xp", 65);
		Reload();
		Play.Go("Skills").SetActive(true);
		Assert.Equal("2", Txt("LevelXp/Level"));
		Assert.Equal("95", Txt("LevelXp/Xp"));
		Assert.Equal(4, ShopManager.Instance.sp);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void LevelUp_AtBarriers_AndPastLevel9()
	{
		Play.Scene(2);
		var shop = ShopManager.Instance;
		// 9 xp is 1 short of a level, and 10 gives level 1 with 50 to go.
		shop.xp = 9;
		Assert.False(shop.LevelUp());
		Assert.Equal(1, shop.xpToNextLevel());
		shop.xp = 10;
		Assert.True(shop.LevelUp());
		Assert.Equal(1, shop.playerLevel);
		Assert.Equal(50, shop.xpToNextLevel());
		// From level 9, 500 xp gives level 10 with 50 xp left and 4 points. No level follows, the
		// amount to the next is 0, and the Xp text shows "-".
		shop.playerLevel = 9;
		shop.xp = 500;
		Assert.True(shop.LevelUp());
		Assert.Equal(10, shop.playerLevel);
		Assert.Equal(50, shop.xp);
		Assert.Equal(4, shop.sp);
		Assert.False(shop.LevelUp());
		Assert.Equal(0, shop.xpToNextLevel());
		Play.Go("Skills").SetActive(true);
		Assert.Equal("-", Txt("LevelXp/Xp"));
	}

	[Fact]
	public void J12_Cheats()
	{
		Play.Scene(2);
		// The cheat panel starts hidden and the ad banner shown; the Money and XP cheats save
		// money 500, pLevel 1 and sp 2.
		Assert.False(Play.Go("CheatPanel").activeSelf);
		Assert.True(Play.Go("AdBanner").activeSelf);
		var cheats = Play.Get<CheatScript>("Cheats");
		cheats.Money();
		cheats.XP();
		Assert.Equal(500, PlayerPrefs.GetInt("money"));
		Assert.Equal(1, PlayerPrefs.GetInt("pLevel"));
		Assert.Equal(2, PlayerPrefs.GetInt("sp"));
		Assert.Equal(0, Host.Errors);
	}
}
