/*
 * Plays the arena through the Play and Host helpers and checks the results in scene objects,
 * PlayerPrefs, ShopManager money and Host output lines. A test loads a mode with Play.Arena, often
 * sets PlayerPrefs and then calls Reload to load level 1 again, then moves time on with Host.Frame
 * or Host.Wait and makes hits with Host.Contact. Kill and EnemyHit repeat frames and contacts
 * until a hit lands, for at most 900 rounds. Ads counts the "Ad shown" lines that
 * GBNHZshow.ShowNow prints, and each test ends by requiring Host.Errors to be zero.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArenaTests
{
	/// <summary>
	/// Looked up again on each use, so after Reload or a level load these give the objects of the
	/// scene now loaded; J24 shows that a reference kept across a restart compares equal to null.
	/// </summary>
	static playerControl Pc { get { return Play.Get<playerControl>("Player"); } }
	static ShopManager Shop { get { return ShopManager.Instance; } }
	static GameObject Player { get { return Play.Go("Player"); } }

	static void Reload()
	{
		// Level 1 is loaded again and one frame is run, so the new scene's objects have started
		// before the test goes on.
		Application.LoadLevel(1);
		Host.Frame();
	}

	static int Count(string name)
	{
		return Host.Objects.Count(o => o.name == name);
	}

	static int Ads()
	{
		return Host.Output.Count(l => l == "Ad shown");
	}

	static string Text(string name)
	{
		return Play.Get<Text>(name).text;
	}

	static bool On(string name)
	{
		return Play.Go(name).activeSelf;
	}

	static void Kill(GameObject enemy)
	{
		var ai = enemy.GetComponent<AiController>();
		// Each round runs one frame and then touches the enemy with the player's Sword. The loop
		// stops once the enemy's AiController reports died, or after 900 rounds; in that case the
		// caller's later asserts fail instead of the test hanging.
		for (int i = 0; i < 900 && !ai.died; i++)
		{
			Host.Frame();
			Host.Contact(enemy, Play.Go("Sword"));
		}
	}

	static void EnemyHit()
	{
		var weapon = Play.Go("Enemy(Clone)/Weapon");
		// Host.Contact is tried before each frame and its result ends the loop, so the enemy's
		// weapon touches the player until a contact returns true, at most 900 times.
		for (int i = 0; i < 900 && !Host.Contact(Player, weapon); i++)
			Host.Frame();
	}

	[Fact]
	public void J13_Duel()
	{
		// Mode 0 is won with a single kill: PopupWin shows XP but an empty gold text, the level-up
		// window opens, pLevel is saved as 1 and exactly one ad line is printed.
		Play.Arena(0);
		Kill(Play.Go("Enemy(Clone)"));
		Host.Frame();
		// One frame after the kill an "Enemy(Clone)" is still counted, so the dead enemy is not
		// removed at once.
		Assert.Equal(1, Count("Enemy(Clone)"));
		Assert.True(On("PopupWin"));
		Assert.Equal("10 XP", Text("XpReward"));
		Assert.Equal("", Text("GoldReward"));
		Assert.Equal(20, Shop.money);
		Assert.True(On("LevelUp"));
		Assert.Equal(1, PlayerPrefs.GetInt("pLevel"));
		Assert.Equal(1, Ads());
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J14_Gladiator()
	{
		Play.Arena(1);
		// The skill pref is set after the scene has loaded, with no Reload before the kill.
		PlayerPrefs.SetInt("skill_4_2", 1);
		Assert.Equal("0 / 9", Text("TopText"));
		Kill(Play.Go("Enemy(Clone)"));
		Assert.Equal("1 / 9", Text("TopText"));
		Assert.Equal(80, PlayerPrefs.GetInt("money"));
		Assert.Equal("You win the round!\nReward: 60", Text("TimedRewards"));
		Assert.True(On("RewardBanner"));
		// The banner is on right after the round's kill and off 4.1 seconds later; after 1.1 more
		// seconds exactly one enemy is counted again.
		Host.Wait(4.1f);
		Assert.False(On("RewardBanner"));
		Host.Wait(1.1f);
		Assert.Equal(1, Count("Enemy(Clone)"));
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void Gladiator_ninth_kill_wins()
	{
		Play.Arena(1);
		PlayerPrefs.SetInt("damageLvl", 90);
		Reload();
		// Each kill is followed by 5.2 seconds of waiting so that the next enemy can appear;
		// PopupWin must stay off until k reaches 9.
		for (int k = 1; k <= 9; k++)
		{
			Kill(Play.Go("Enemy(Clone)"));
			Assert.Equal(k == 9, On("PopupWin"));
			Host.Wait(5.2f);
		}
		Assert.Equal("9 / 9", Text("TopText"));
		Assert.Equal("300 Gold", Text("GoldReward"));
		Assert.Equal("10 XP", Text("XpReward"));
		// The expected total works out to 180 + 360 + 180 + 300 = 1020.
		Assert.Equal(9 * 20 + 8 * 45 + 5 * 36 + 300, Shop.money);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J15_Survival()
	{
		Play.Arena(2);
		PlayerPrefs.SetInt("skill_4_2", 1);
		// After one second and one extra SpawnBot, five enemies are counted and the timer reads
		// "00 : 01", in minutes and seconds.
		Host.Wait(1);
		BotSpawner.Instance.SpawnBot();
		Host.Frame();
		Assert.Equal(5, Count("Enemy(Clone)"));
		Assert.Equal("00 : 01", Text("TopText"));
		Host.Wait(59.1f);
		Assert.Equal("01 : 00", Text("TopText"));
		// At the one-minute mark 85 is paid and two potions appear within 1 unit of PotPoint0 and
		// PotPoint2.
		Assert.Equal(85, Shop.money);
		Assert.Equal("Survived for a minute!\nReward: 85", Text("TimedRewards"));
		var pots = Host.Objects.Where(o => o.name == "Potion(Clone)").ToList();
		Assert.Equal(2, pots.Count);
		Assert.True(Vector3.Distance(pots[0].transform.position, Play.Go("PotPoint0").transform.position) < 1);
		Assert.True(Vector3.Distance(pots[1].transform.position, Play.Go("PotPoint2").transform.position) < 1);
		// Three more seconds add no money and show no ad. The second minute, reached after 57 more
		// seconds, doubles the money to 170 and prints the first ad.
		Host.Wait(3);
		Assert.Equal(85, Shop.money);
		Assert.Equal(0, Ads());
		Host.Wait(57);
		Assert.Equal(170, Shop.money);
		Assert.Equal(1, Ads());
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J16_Tutorials()
	{
		// Choosing mode 2 from the menu opens Tutorial2, and the timer stays at "00 : 00" for 2
		// seconds while it is up.
		Play.Scene(2);
		Play.Get<ShopManager>("ShopManager").SelectMode(2);
		Host.Frame();
		Assert.True(On("Tutorial2"));
		Host.Wait(2);
		Assert.Equal("00 : 00", Text("TopText"));
		Play.Get<GameMode>("GameMode").EndTutorial();
		Assert.False(On("Tutorial2"));
		Assert.Equal(1, Time.timeScale);
		// After EndTutorial, a reload must not show the tutorial again or leave time stopped.
		Reload();
		Assert.False(On("Tutorial2"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J17_Movement()
	{
		Play.Arena(0);
		PlayerPrefs.SetInt("skill_3_2", 2);
		var t = Player.transform;
		var anim = Play.Get<Animation>("Player/Model");
		// Full right stick for one second moves x by 3.5 to 3.7 and turns the player to face +x
		// while "run" plays. A 0.3 stick gives "walk", and a zero stick gives "idle".
		Host.Stick(1, 0);
		Host.Wait(1);
		Assert.InRange(t.position.x, 3.5f, 3.7f);
		Assert.Equal(1, t.forward.x, 3);
		Assert.True(anim.IsPlaying("run"));
		Host.Stick(0, 0.3f);
		Host.Frame();
		Assert.Equal(1, t.forward.z, 3);
		Assert.True(anim.IsPlaying("walk"));
		Host.Stick(0, 0);
		Host.Frame();
		Assert.True(anim.IsPlaying("idle"));
		Pc.AttackF();
		var z = t.position.z;
		// Right after AttackF, 0.3 seconds of full stick move z by only 0.25 to 0.4, about 0.8 to
		// 1.3 units a second against roughly 3.6 for the run above.
		Host.Stick(0, 1);
		Host.Wait(0.3f);
		Assert.InRange(t.position.z - z, 0.25f, 0.4f);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J18_Attack()
	{
		Play.Arena(0);
		PlayerPrefs.SetInt("skill_2_1", 1);
		var pc = Pc;
		var button = Play.Get<Button>("BtnAttack");
		// The attack takes energy down to 90 and disables the attack button. After 1.3 seconds the
		// button works again and energy is 93.9, a gain of 3.9.
		pc.AttackF();
		Assert.Equal(90, pc.energyCurrent);
		Assert.False(button.interactable);
		Host.Wait(1.3f);
		Assert.True(button.interactable);
		Assert.Equal(93.9f, pc.energyCurrent, 1);
		var ai = Play.Get<AiController>("Enemy(Clone)");
		var health = ai.healthCurrent;
		Host.Contact(ai.gameObject, Play.Go("Sword"));
		// One Sword contact is expected to lower the enemy's health by exactly 17, written as 5 +
		// 10 + 2.
		Assert.Equal(health - 5 - 10 - 2, ai.healthCurrent, 3);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J19_SmokeBomb()
	{
		Play.Arena(0);
		PlayerPrefs.SetInt("smoke", 1);
		Reload();
		var pc = Pc;
		// Throwing spends the only smoke bomb, swaps the model material to invs and turns on the
		// smoke emission.
		pc.throwSmoke();
		Assert.Equal(0, PlayerPrefs.GetInt("smoke"));
		Assert.Same(pc.invs, pc.model.material);
		Assert.True(pc.smokeEffect.enableEmission);
		Host.Frame();
		Assert.Equal(1, Count("Smoke(Clone)"));
		var health = pc.healthCurrent;
		EnemyHit();
		// An enemy hit landed during the smoke leaves health unchanged, and for the next 183
		// frames the enemy never plays "attack1".
		Assert.Equal(health, pc.healthCurrent);
		var anim = Play.Get<Animation>("Enemy(Clone)/Model");
		for (int i = 0; i < 183; i++)
		{
			Host.Frame();
			Assert.False(anim.IsPlaying("attack1"));
		}
		// Once those frames are over, the material is back to dif, emission is off and a new enemy
		// hit lowers health.
		Assert.Same(pc.dif, pc.model.material);
		Assert.False(pc.smokeEffect.enableEmission);
		health = pc.healthCurrent;
		EnemyHit();
		Assert.True(pc.healthCurrent < health);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J20_HealingPotion()
	{
		Play.Arena(0);
		PlayerPrefs.SetInt("potion", 1);
		Reload();
		var pc = Pc;
		PlayerPrefs.SetInt("skill_3_1", 1);
		// Taking 70 damage and drinking the one saved potion stops time on the next frame with
		// HealScreen shown. Three seconds later time runs again, health is 90 and HealBar is 0.9.
		pc.ApplyDamage(70);
		pc.drinkPotion();
		Assert.Equal(0, PlayerPrefs.GetInt("potion"));
		Host.Frame();
		Assert.Equal(0, Time.timeScale);
		Assert.True(On("HealScreen"));
		Host.Wait(3);
		Assert.Equal(1, Time.timeScale);
		Assert.False(On("HealScreen"));
		Assert.Equal(90, pc.healthCurrent, 0);
		Assert.Equal(0.9f, Play.Get<Image>("HealBar").fillAmount, 2);
		var spawner = BotSpawner.Instance;
		// Four spawns leave only three potions, so spawning stops at three. Picking one up saves a
		// potion, and the next spawn brings the count back to three.
		for (int i = 0; i < 4; i++)
			spawner.SpawnPot();
		Assert.Equal(3, Count("Potion(Clone)"));
		Host.Contact(Player, Play.Go("Potion(Clone)"));
		Host.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("potion"));
		spawner.SpawnPot();
		Assert.Equal(3, Count("Potion(Clone)"));
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J21_DamageAndArmour()
	{
		Play.Arena(0);
		// Armour list "0,1,2" with 5 on piece 1 and 0.1 on piece 2 of slot 0; Reload makes the new
		// scene start with these prefs.
		PlayerPrefs.SetString("armorIndexes0", "0,1,2");
		PlayerPrefs.SetFloat("armorHealth0_1", 5);
		PlayerPrefs.SetFloat("armorHealth0_2", 0.1f);
		Reload();
		var pc = Pc;
		var damage = Play.Get<botAttack>("Enemy(Clone)/Weapon").Damage;
		EnemyHit();
		// The player loses 0.8 of the weapon's damage. The piece with 0.1 is used up, so index 2
		// is dropped from the saved list and Helmet2 is hidden while Helmet1 stays.
		Assert.Equal(100 - 0.8f * damage, pc.healthCurrent, 3);
		Assert.Equal(1, Count("Blood(Clone)"));
		Assert.Equal("0,1", PlayerPrefs.GetString("armorIndexes0"));
		Assert.True(On("Helmet1"));
		Assert.False(On("Helmet2"));
		Host.Frame();
		Assert.Equal(5 / 33f, Play.Get<Image>("ArmorBar").fillAmount, 4);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void ApplyDamage_wears_the_dearest_armour()
	{
		Play.Arena(0);
		// Without armour, 10 damage costs exactly 10 health.
		Pc.ApplyDamage(10);
		Assert.Equal(90, Pc.healthCurrent);
		PlayerPrefs.SetString("armorIndexes0", "0,2");
		PlayerPrefs.SetString("armorIndexes1", "0,1");
		PlayerPrefs.SetString("armorIndexes2", "0,1");
		PlayerPrefs.SetFloat("armorHealth0_1", 0.1f);
		PlayerPrefs.SetFloat("armorHealth1_1", 5);
		PlayerPrefs.SetFloat("armorHealth2_1", 5);
		Reload();
		var armor = ArmorController.Instance.armor;
		// With armour, 10 damage costs 8 (100 to 92) and the 0.1 helmet piece goes, leaving slot 0
		// on its price-0 item with Helmet2 hidden.
		Pc.ApplyDamage(10);
		Assert.Equal(92, Pc.healthCurrent, 3);
		Assert.Equal(0, armor[0].CurrentItem.price);
		Assert.False(On("Helmet2"));
		// The next 20 damage costs 18 (92 to 74) and takes 0.25 from each pad, 5 to 4.75.
		Pc.ApplyDamage(20);
		Assert.Equal(74, Pc.healthCurrent, 3);
		Assert.Equal(4.75f, armor[1].CurrentItem.CurrentArmor, 4);
		Assert.Equal(4.75f, armor[2].CurrentItem.CurrentArmor, 4);
		// With slot 2 back to only item 0, Reload restores health, and 10 damage then costs 9 (100
		// to 91).
		PlayerPrefs.SetString("armorIndexes2", "0");
		Reload();
		Pc.ApplyDamage(10);
		Assert.Equal(91, Pc.healthCurrent, 3);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J22_DeathAndRevive()
	{
		Play.Arena(0);
		PlayerPrefs.SetInt("money", 150);
		Reload();
		var pc = Pc;
		Host.Stick(1, 0);
		Host.Wait(0.5f);
		Host.Stick(0, 0);
		// Dying after a short run stops time, opens LoseWindowADS, prints one ad and plays "die1";
		// NewLife puts the player back at the origin with 50 health.
		pc.ApplyDamage(100);
		Host.Frame();
		Assert.Equal(0, Time.timeScale);
		Assert.True(On("LoseWindowADS"));
		Assert.Equal(1, Ads());
		Assert.True(Play.Get<Animation>("Player/Model").IsPlaying("die1"));
		pc.NewLife();
		Assert.False(On("LoseWindowADS"));
		Assert.Equal(Vector3.zero, Player.transform.position);
		Assert.Equal(50, pc.healthCurrent);
		Assert.Equal(1, Time.timeScale);
		pc.ApplyDamage(100);
		Host.Frame();
		// The test switches to the paid window by hand; NewLifePaid then takes 100 of the 150
		// money.
		Play.Go("LoseWindowADS").SetActive(false);
		Play.Go("LoseWindowPAID").SetActive(true);
		pc.NewLifePaid();
		Assert.Equal(50, Shop.money);
		Assert.Equal(50, pc.healthCurrent);
		Assert.Equal(1, Time.timeScale);
		Assert.False(On("LoseWindowPAID"));
		pc.ApplyDamage(100);
		Host.Frame();
		// At the third death, LeftShift and one frame restart time with the player back at 50
		// health.
		Host.PressKey(KeyCode.LeftShift);
		Host.Frame();
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(50, pc.healthCurrent, 0);
		var animator = pc.animationsHelper.animator = Player.AddComponent<Animator>();
		// A fresh Animator is attached and every AdsGladiator is given ExecuteAfter(9). The next
		// death disables the player and sets isDeath, and NewLife clears it.
		foreach (var ad in Object.FindObjectsOfType<AdsGladiator>())
			ad.ExecuteAfter(9);
		pc.ApplyDamage(100);
		Host.Frame();
		Assert.False(pc.enabled);
		Assert.True(animator.GetBool("isDeath"));
		pc.NewLife();
		Assert.False(animator.GetBool("isDeath"));
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J23_Enemies()
	{
		Play.Arena(1);
		PlayerPrefs.SetInt("skill_4_1", 1);
		Host.Frame();
		var enemy = Play.Go("Enemy(Clone)");
		var weapon = Play.Go("Enemy(Clone)/Weapon");
		// Spawned enemies are placed under enemyBox. After one weapon contact and four seconds the
		// enemy is within 1.6 of the player, with its weapon's collider on.
		Assert.Same(Play.Go("enemyBox").transform, enemy.transform.parent);
		Host.Contact(Player, weapon);
		Host.Wait(4);
		Assert.True(Vector3.Distance(enemy.transform.position, Player.transform.position) < 1.6f);
		Assert.True(weapon.GetComponent<BoxCollider>().enabled);
		var blood = Count("Blood(Clone)");
		Kill(enemy);
		Assert.True(Count("Blood(Clone)") > blood);
		Assert.Equal("1 / 9", Text("TopText"));
		// The kill adds blood, moves the counter to "1 / 9" and shows the loot text; 5.2 seconds
		// later the enemy object compares equal to null.
		Assert.Equal("+ 21G, + 1XP", Text("LootDisplay"));
		Host.Wait(5.2f);
		Assert.True(enemy == null);
		var ally = Play.Get<AiController>("Ally");
		var health = ally.healthCurrent;
		Host.Contact(ally.gameObject, Play.Go("Guard/Weapon"));
		// A Guard weapon contact costs the Ally exactly 15 health. The Guard is then set to move,
		// and one frame must pass with no error.
		Assert.Equal(health - 15, ally.healthCurrent, 3);
		Play.Get<AiController>("Guard").isStanding = false;
		Host.Frame();
		Assert.Equal(0, Host.Errors);
		Play.Arena(2);
		Host.Wait(0.1f);
		var bots = Object.FindObjectsOfType<AiController>().Where(a => a.CompareTag("enemy")).ToArray();
		// bots[0] is aimed at bots[1] and its weapon touches bots[1] each frame, for up to 90
		// frames, until bots[1] stops aiming at the player; bots[1] must then aim at bots[0].
		for (int i = 0; i < 90 && bots[1].aggroTransform == Player.transform; i++)
		{
			bots[0].aggroTransform = bots[1].transform;
			Host.Frame();
			Host.Contact(bots[1].gameObject, bots[0].weapon);
		}
		Assert.Same(bots[0].transform, bots[1].aggroTransform);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void New_enemies_get_mode_stats()
	{
		Play.Arena(0);
		Host.Frame();
		var ai = Play.Get<AiController>("Enemy(Clone)");
		// Mode 0 enemies get 188.5 to 201.5 health and 7 to 9 damage. Mode 2 with damageLvl 90
		// gives 145 to 155 and 6 to 7.
		Assert.InRange(ai.healthMaximum, 188.5f, 201.5f);
		Assert.InRange(ai.bA.Damage, 7, 9);
		Play.Arena(2);
		PlayerPrefs.SetInt("damageLvl", 90);
		Reload();
		Host.Frame();
		ai = Play.Get<AiController>("Enemy(Clone)");
		Assert.InRange(ai.healthMaximum, 145, 155);
		Assert.InRange(ai.bA.Damage, 6, 7);
		// After 100 kills are reported, every AiController found a second later must still have
		// weapon damage above zero.
		for (int k = 0; k < 100; k++)
			GameMode.Instance.NoticeKill();
		Host.Wait(1);
		Assert.DoesNotContain(Object.FindObjectsOfType<AiController>(), a => a.wpDamage <= 0);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J24_PauseAndButtons()
	{
		Play.Arena(0);
		var gm = Play.Get<GameManager>("GameManager");
		// Pause and unpause switch PopupPause and time, and the shop button also stops time.
		gm.ButtonPause(true);
		Assert.True(On("PopupPause"));
		Assert.Equal(0, Time.timeScale);
		gm.ButtonPause(false);
		Assert.False(On("PopupPause"));
		Assert.Equal(1, Time.timeScale);
		gm.ButtonShop();
		Assert.Equal(0, Time.timeScale);
		// Restart, and NextLevel after Lose, each destroy the old GameManager and run time again;
		// the main-menu button loads "Menu".
		gm.ButtonRestart();
		Host.Frame();
		Assert.True(gm == null);
		Assert.Equal(1, Time.timeScale);
		gm = Play.Get<GameManager>("GameManager");
		gm.Lose();
		Assert.Equal(0, Time.timeScale);
		gm.ButtonNextLevel();
		Host.Frame();
		Assert.True(gm == null);
		Assert.Equal(1, Time.timeScale);
		Play.Get<GameManager>("GameManager").ButtonMainMenu();
		Host.Frame();
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void Pause_ad_every_third_pause()
	{
		Play.Arena(0);
		var gm = Play.Get<GameManager>("GameManager");
		for (int i = 1; i <= 6; i++)
		{
			// Each pause waits 4.4 seconds and then 0.2 more. Ad lines appear only on the 3rd and
			// 6th pauses, after the first wait: for i = 3 the count is (3 - 1) / 3 = 0 and then 3
			// / 3 = 1.
			gm.ButtonPause(true);
			Host.Wait(4.4f);
			Assert.Equal((i - 1) / 3, Ads());
			Host.Wait(0.2f);
			Assert.Equal(i / 3, Ads());
			gm.ButtonPause(false);
		}
		// Three quick pause and unpause pairs with no waiting; a lethal hit right after must still
		// disable the player.
		for (int i = 0; i < 3; i++)
		{
			gm.ButtonPause(true);
			gm.ButtonPause(false);
		}
		Pc.ApplyDamage(200);
		Host.Frame();
		Assert.False(Pc.enabled);
		Assert.Equal(0, Host.Errors);
	}
}
