/*
 * The three scenes, built in code from the game's own components and wired as the editor's scene
 * files would wire them: 0 "Loading", 1 "Game" and 2 "Menu". Prefabs are objects under an
 * inactive "Prefabs" object. Art is blank: sprites, materials and clips are named placeholders.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Scenes
{
	/// <summary>
	/// Set by Game and Menu to a fresh inactive "Prefabs" object before Player, Fighter or
	/// RadarPoint run, because those parent their prefab objects to it. Loading never sets it, and
	/// calling Player before the reset would attach blood and smoke to the transform left by an
	/// earlier build.
	/// </summary>
	static Transform prefabs;

	public static void Register()
	{
		// Each scene is registered with both its index and its name, since Program's load command
		// accepts either one.
		Host.RegisterScene(0, "Loading", Loading);
		Host.RegisterScene(1, "Game", Game);
		Host.RegisterScene(2, "Menu", Menu);
	}

	static void Loading()
	{
		var canvas = Go("Canvas").transform;
		var loading = Go("FakeLoading", canvas).AddComponent<FakeLoading>();
		loading.ProgressBar = Image("ProgressBar", canvas);
		loading.Progress = Text("Progress", canvas);
	}

	static void Game()
	{
		// Created inactive, so every prefab placed under it is inactive in the hierarchy and stays
		// out of Program's ls listing.
		prefabs = Go("Prefabs", null, false).transform;
		var hud = Go("HUD").transform;
		var gameManager = Go("GameManager");
		gameManager.AddComponent<AudioSource>();
		var gm = gameManager.AddComponent<GameManager>();
		var pc = Player(hud);
		pc.gc = gm;
		pc.shp = Shop(gameManager, hud, "PopupShop");
		gm.pl = pc;
		gm.soundManager = Go("SoundManager", gameManager.transform).AddComponent<AudioSource>();
		gm.musics = new[] { new AudioClip("music1", 120), new AudioClip("music2", 90) };
		string[] sounds = { "click", "coin", "door", "swing", "smoke", "smokeLoad", "hurt1", "hurt2", "hurt3", "drink", "heal" };
		gm.sounds = System.Array.ConvertAll(sounds, s => new AudioClip(s, 0.5f));
		gm.PopupPause = Go("PopupPause", hud, false);
		gm.PopupWin = Go("PopupWin", hud, false);
		gm.PopupLose = Go("PopupLose", hud, false);
		// Shop creates WeaponImage directly under its "PopupShop" panel, so the image's parent is
		// that panel object.
		gm.PopupShop = pc.shp.wpImage.transform.parent.gameObject;
		gm.TextScores = Text("Scores", hud);

		// VictoryManager sits on PopupWin, which was created inactive just above, so it begins on
		// an inactive object.
		var vm = gm.PopupWin.AddComponent<VictoryManager>();
		vm.goldReward = Text("GoldReward", gm.PopupWin.transform);
		vm.xpReward = Text("XpReward", gm.PopupWin.transform);
		vm.levelUp = Go("LevelUp", gm.PopupWin.transform, false);

		var mode = Go("GameMode").AddComponent<GameMode>();
		mode.tutorials = new[] { Go("Tutorial0", hud, false), Go("Tutorial1", hud, false), Go("Tutorial2", hud, false) };
		mode.timedRewards = Text("TimedRewards", Go("RewardBanner", hud).transform);
		mode.topPanel = Go("TopPanel", hud);
		// TopText is parented to the top panel but not stored in any field.
		Text("TopText", mode.topPanel.transform);
		mode.vm = vm;

		var camera = MainCamera(pc.transform);
		camera.AddComponent<BlurOptimized>().enabled = false;
		var radarCamera = Go("Radar Camera");
		radarCamera.AddComponent<Camera>().orthographicSize = 20;
		radarCamera.AddComponent<radar>();
		// The tag argument here and on the waypoints below is the only thing that sets these
		// objects apart from plain empties.
		Go("enemyBox", null, true, "enemyBox");
		// Go puts its two numbers into local x and z, with y always 0, so this waypoint sits at
		// (6, 0, 6).
		Point("WayPoint1", null, 6, 6, "botWayPoint");
		Point("WayPoint2", null, -6, 6, "botWayPoint");
		Point("WayPoint3", null, 0, -6, "botWayPoint");
		Point("RunawayPoint1", null, 15, 15, "runawayPoint");
		Point("RunawayPoint2", null, -15, -15, "runawayPoint");

		Go("BotSpawner").AddComponent<BotSpawner>();
		var gamePrefabs = Go("GamePrefabs");
		var gp = gamePrefabs.AddComponent<GamePrefabs>();
		gp.radarPoint = RadarPoint("RadarPoint");
		gp.radarPointRed = RadarPoint("RadarPointRed");
		gp.radarPointYellow = RadarPoint("RadarPointYellow");
		// The enemy is built under the inactive Prefabs object with tag "enemy", so the enemies
		// array holds an inactive template and not a live fighter.
		gp.enemies = new[] { Fighter("Enemy", prefabs, "enemy", pc).gameObject };
		// With no parent and no tag, Ally stands at the scene root at (12, 0, 12).
		var ally = Fighter("Ally", null, null, pc, 12, 12);
		ally.isAlly = ally.isStanding = true;
		var guard = Fighter("Guard", null, null, pc, 14, 12);
		guard.isStanding = guard.isPeaceful = true;
		guard.damage = 15;
		// guard.weapon is the "Weapon" child that Fighter created, so the baton goes on that child
		// and Papa points back to the guard's AiController.
		guard.weapon.AddComponent<policeBaton>().Papa = guard;
		// The potion is another inactive template under Prefabs, tagged "potion".
		var potion = Go("Potion", prefabs, true, "potion");
		potion.AddComponent<BoxCollider>();
		potion.AddComponent<HealPotion>();
		potion.AddComponent<rotat>();
		gp.goodies = new[] { potion };
		gp.swordSource = gamePrefabs.AddComponent<AudioSource>();
		gp.swordSound = new AudioClip("sword", 0.3f);
		GamePoints();

		var ui = Go("UIController").AddComponent<UIController>();
		ui.healthPackScreen = Go("HealScreen", hud, false);
		ui.healthPackBar = BarFill("HealBar", ui.healthPackScreen.transform);
		var loot = Go("LootDisplay", hud);
		loot.AddComponent<Text>();
		loot.AddComponent<LootDisplay>();
		Go("Arrow").AddComponent<Arrow>();

		var barrel = Go("Barrel", null, true, null, 3, 3);
		barrel.AddComponent<BoxCollider>();
		// Both pieces are BoxColliders on children of the barrel, and those colliders fill
		// innerObjects.
		barrel.AddComponent<Breakable>().innerObjects = new Collider[]
		{
			Go("Piece1", barrel.transform).AddComponent<BoxCollider>(),
			Go("Piece2", barrel.transform).AddComponent<BoxCollider>()
		};
		var door = Go("Door", null, true, "door", 0, -10);
		door.AddComponent<Animator>();
		door.AddComponent<BoxCollider>();
		door.AddComponent<Doors>();
		var wc = Go("WC", null, true, null, -8, 8);
		wc.AddComponent<AudioSource>().clip = new AudioClip("whistle", 2);
		wc.AddComponent<BoxCollider>();
		wc.AddComponent<policeWC>();
		var police = Go("Police", null, true, null, -8, 10);
		police.AddComponent<CapsuleCollider>();
		// The Animator is added inline and assigned to anim in the same statement.
		police.AddComponent<policeWcHit>().anim = police.AddComponent<Animator>();
		var killZone = Go("KillZone", null, true, null, 0, 30);
		killZone.AddComponent<BoxCollider>();
		killZone.AddComponent<BotDestroyer>();
		Go("TargetZone", null, true, "targetPos", -12, 0).AddComponent<BoxCollider>();
		Go("ButtonSound").AddComponent<AudioSource>().clip = gm.sounds[0];
		// Ads runs after the rest of the scene is built and returns at once when a GBNHZshow
		// instance already exists.
		Ads();
	}

	static void Menu()
	{
		// Reset for this scene before Player runs, for the same reason as in Game.
		prefabs = Go("Prefabs", null, false).transform;
		var canvas = Go("Canvas").transform;
		var shopManager = Go("ShopManager");
		// Menu builds no GameManager, so pc.gc is left unset here, unlike in Game.
		var pc = Player(canvas);
		pc.shp = Shop(shopManager, canvas, "WeaponShop");
		var camera = MainCamera(pc.transform);

		var menu = Go("MenuManager");
		var mm = menu.AddComponent<MenuManager>();
		mm.PopupMainMenu = Go("PopupMainMenu", canvas);
		mm.PopupLevels = Go("PopupLevels", canvas, false);
		mm.PopupOptions = Go("PopupOptions", canvas, false);
		mm.TextLoading = Go("TextLoading", canvas, false);
		mm.TextLoadingLevel = Go("TextLoadingLevel", canvas, false);
		mm.ImageSoundButton = Image("SoundButton", mm.PopupOptions.transform);
		mm.SoundEnabled = Sprite("soundOn");
		mm.SoundDisabled = Sprite("soundOff");
		// PanelLevels and PopupLevels refer to the same object.
		mm.PanelLevels = mm.PopupLevels;
		mm.LevelButtons = new LevelButton[3];
		for (int i = 0; i < 3; i++)
		{
			var button = Go("Level" + (i + 1), mm.PopupLevels.transform);
			button.AddComponent<Image>();
			button.AddComponent<Button>();
			var level = button.AddComponent<LevelButton>();
			// LevelNumber is 1-based, while the LevelButtons index starts at 0: LevelButtons[0]
			// holds level 1.
			level.LevelNumber = i + 1;
			level.TextLevelNumber = Text("Number", button.transform);
			level.SpriteButtonOpened = Sprite("levelOpened");
			level.SpriteButtonLocked = Sprite("levelLocked");
			level.StarsOpened = new[] { Go("Star1", button.transform), Go("Star2", button.transform), Go("Star3", button.transform) };
			level.StarsLocked = new[] { Go("StarLocked1", button.transform), Go("StarLocked2", button.transform), Go("StarLocked3", button.transform) };
			mm.LevelButtons[i] = level;
		}
		mm.LevelButton = mm.LevelButtons[0].gameObject;
		// MainCamera adds both a Camera and an AudioListener, so neither lookup returns null.
		mm.CameraMain = camera.GetComponent<Camera>();
		mm.CameraAudioListener = camera.GetComponent<AudioListener>();

		// The button offsets go through Go's x and z, so Options and Quit sit at local z -60 and
		// -120 with y left at 0.
		var play = Go("BtnPlay", mm.PopupMainMenu.transform, true, null, 100, 0);
		var click = play.AddComponent<ClickBehaviour>();
		click.clickObject = menu;
		click.clickFunction = "btnStart";
		var resizer = Go("Resizer").AddComponent<Resizer>();
		resizer.btn = new[] { play, Go("BtnOptions", mm.PopupMainMenu.transform, true, null, 100, -60), Go("BtnQuit", mm.PopupMainMenu.transform, true, null, 100, -120) };

		var armorShop = Go("ArmorShop", canvas, false);
		var shop = armorShop.AddComponent<ArmorShop>();
		shop.buyTexts = new Text[3];
		shop.boughtTexts = new Text[3];
		for (int i = 0; i < 3; i++)
		{
			// Each Price text is a child of its button, while the Bought texts sit directly under
			// ArmorShop.
			var buy = Go("BtnBuy" + i, armorShop.transform);
			buy.AddComponent<Button>();
			shop.buyTexts[i] = Text("Price", buy.transform);
			shop.boughtTexts[i] = Text("Bought" + i, armorShop.transform);
		}
		shop.mainBar = Bar("MainBar", armorShop.transform);
		// ShopBar is nested under MainBar and not stored.
		Bar("ShopBar", shop.mainBar.transform);
		shop.trueBar = BarFill("TrueBar", armorShop.transform);

		var skills = Go("Skills", canvas, false);
		var tree = Go("SkillTree", skills.transform);
		var elements = new SkillElement[9];
		for (int i = 0; i < 9; i++)
		{
			// Two stats per tier fill the nine slots: i=0 gives 1_1, i=1 gives 1_2, i=7 gives 4_2,
			// and i=8 gives only 5_1. This matches ArenaUpgrades.Max, where tier 5 allows points
			// only in stat 1.
			int tier = i / 2 + 1, stat = i % 2 + 1;
			var button = Go("Skill_" + tier + "_" + stat, tree.transform);
			button.AddComponent<Image>();
			button.AddComponent<Button>();
			Image("Icon", button.transform);
			var element = elements[i] = button.AddComponent<SkillElement>();
			element.tier = tier;
			element.stat = stat;
			element.amount = Text("Amount", button.transform);
			element.btnPlus = Go("Plus", button.transform);
			element.btnPlus.AddComponent<Button>();
		}
		var description = Go("Description", skills.transform);
		description.AddComponent<Text>();
		description.AddComponent<SkillDescriptor>().skillButtons = elements;
		var points = Go("SkillPoints", skills.transform).AddComponent<SkillsBarFill>();
		// Twenty Image slots, Point0 to Point19, are created as children of SkillPoints.
		points.bar = new Image[20];
		for (int i = 0; i < 20; i++)
			points.bar[i] = Image("Point" + i, points.transform);
		points.blocked = Sprite("blocked");
		points.opened = Sprite("opened");
		points.filled = Sprite("filled");
		var levelXp = Go("LevelXp", skills.transform).AddComponent<LevelXpForShop>();
		levelXp.level = Text("Level", levelXp.transform);
		levelXp.xp = Text("Xp", levelXp.transform);

		var cheats = Go("Cheats", canvas);
		cheats.AddComponent<CheatScript>();
		cheats.AddComponent<CheatActivator>().cheats = new[] { Go("CheatPanel", cheats.transform) };
		var toGame = Go("ToGame", canvas, false);
		toGame.AddComponent<Image>();
		toGame.AddComponent<toGame>();
		GamePoints();
		Go("YoutubeButton", canvas).AddComponent<YoutubeButton>();
		var showHide = Go("ShowHide").AddComponent<ShowHide>();
		// showHide.menu gets the two panels built just above, both created inactive.
		showHide.menu = new[] { armorShop, skills };
		showHide.btn1 = Go("BtnBack", canvas, false);
		showHide.btn2 = Go("BtnMoney", canvas, false);
		// The ad banner starts inactive and is the only entry in the array.
		Go("AdsActivator").AddComponent<AdsActivator>().ads = new[] { Go("AdBanner", canvas, false) };
		Ads();
	}

	/// <summary>The player, one builder for both scenes, with its HUD under the given canvas.</summary>
	static playerControl Player(Transform hud)
	{
		var player = Go("Player", null, true, "Player");
		player.AddComponent<CapsuleCollider>();
		var armor = player.AddComponent<ArmorController>();
		var pc = player.AddComponent<playerControl>();
		// The three weapon names map to the weaponClass index set in the loop below.
		string[] weapons = { "Sword", "Axe", "Spear" };
		pc.weapons = new weaponInfo[3];
		for (int i = 0; i < 3; i++)
		{
			var weapon = Go(weapons[i], player.transform, true, "weapon");
			weapon.AddComponent<BoxCollider>();
			var info = pc.weapons[i] = weapon.AddComponent<weaponInfo>();
			// The stats step with the index: damage 5, 9, 13 and energy 10, 15, 20 for Sword, Axe
			// and Spear.
			info.damage = 5 + 4 * i;
			info.enegryCount = 10 + 5 * i;
			info.weaponClass = i;
		}

		string[] slots = { "Helmet", "LeftPad", "RightPad", "Shield" };
		int[] prices = { 100, 150, 150, 120 };
		armor.armor = new Armor[4];
		for (int i = 0; i < 4; i++)
		{
			var piece = Go(slots[i], player.transform);
			var a = armor.armor[i] = piece.AddComponent<Armor>();
			// Both type and armorIndex come from the slot index. ArmorController saves and loads
			// each piece's list under "armorIndexes" + armorIndex.
			a.type = (ArmorType)i;
			a.armorIndex = i;
			// Item 0 is an empty item with no object. Items 1 and 2 cost the slot price and twice
			// it, so the Helmet goes 100 then 200 and the Shield 120 then 240, with armor 5/10 and
			// absorbtion 0.25/0.5.
			a.items = new[]
			{
				new Item(),
				new Item { price = prices[i], armor = 5, absorbtion = 0.25f, go = Go(slots[i] + "1", piece.transform) },
				new Item { price = prices[i] * 2, armor = 10, absorbtion = 0.5f, go = Go(slots[i] + "2", piece.transform) }
			};
		}

		// The player's model gets the six shared actions plus drink and drop. Both of those
		// interrupt and must end, and they carry no events.
		var model = Animated(player, new AnimationEvent { functionName = "endAttack", delay = 0.6f },
			new CharacterAction { name = "isDrink", animationName = "drink", interrupt = true, mustEnd = true, events = new AnimationEvent[0] },
			new CharacterAction { name = "isDrop", animationName = "drop", interrupt = true, mustEnd = true, events = new AnimationEvent[0] });
		// attackCollider goes on the model child and not on the Player object.
		var attack = model.AddComponent<attackCollider>();
		pc.model = model.AddComponent<SkinnedMeshRenderer>();
		// One Material instance is both the renderer's material and dif, while invs is a separate
		// material.
		pc.dif = pc.model.material = new Material { name = "dif" };
		pc.invs = new Material { name = "invs" };
		pc.smokeEffect = Go("SmokeEffect", player.transform).AddComponent<ParticleSystem>();

		pc.healthBar = Image("HealthBar", hud);
		pc.enegryBar = Image("EnergyBar", hud);
		pc.immunityBar = Image("ImmunityBar", hud);
		pc.armorBar = BarFill("ArmorBar", hud);
		pc.potionAmountText = Text("PotionAmount", hud);
		pc.smokeAmountText = Text("SmokeAmount", hud);
		var btnAttack = Go("BtnAttack", hud);
		btnAttack.AddComponent<Image>();
		attack.btnAttack = btnAttack.AddComponent<Button>();
		pc.loseWindowADS = Go("LoseWindowADS", hud, false);
		pc.loseWindowPAID = Go("LoseWindowPAID", hud, false);
		pc.btnRevivePAID = Go("BtnRevivePaid", pc.loseWindowPAID.transform).AddComponent<Button>();
		pc.paidReviveCost = 100;
		pc.fightNearby = Go("FightNearby", hud);
		pc.thieveObj = Go("Thieve", hud, false);
		// Blood and smoke are templates under Prefabs with Destroyer lives of 5 and 8, and Fighter
		// reuses pc.blood.
		pc.blood = Go("Blood", prefabs);
		pc.blood.AddComponent<Destroyer>().Life = 5;
		pc.smoke = Go("Smoke", prefabs);
		pc.smoke.AddComponent<Destroyer>().Life = 8;
		return pc;
	}

	/// <summary>The AnimationsHelper turning triggers into actions, over a "Model" child with a legacy Animation and its clips.</summary>
	static GameObject Animated(GameObject character, AnimationEvent endAttack, params CharacterAction[] more)
	{
		var model = Go("Model", character.transform);
		var animation = model.AddComponent<Animation>();
		// Clip names and lengths are parallel arrays matched by index: "attack1" is 1.2 and "die1"
		// is 2.
		string[] clips = { "idle", "walk", "run", "attack1", "die1", "hit", "drink", "drop" };
		float[] lengths = { 1, 1, 0.8f, 1.2f, 2, 0.4f, 1, 0.8f };
		for (int i = 0; i < clips.Length; i++)
			animation.AddClip(new AnimationClip(clips[i], lengths[i]), clips[i]);
		var helper = character.AddComponent<AnimationsHelper>();
		var none = new AnimationEvent[0];
		// isDeath is the only base action without interrupt. Extra actions are appended after the
		// six base ones, so the base indexes stay fixed.
		helper.actions = new[]
		{
			new CharacterAction { name = "idle", animationName = "idle", interrupt = true, events = none },
			new CharacterAction { name = "walk", animationName = "walk", interrupt = true, events = none },
			new CharacterAction { name = "run", animationName = "run", interrupt = true, events = none },
			new CharacterAction { name = "isAttack", animationName = "attack1", interrupt = true, mustEnd = true, events = new[] { endAttack } },
			new CharacterAction { name = "isDeath", animationName = "die1", mustEnd = true, events = none },
			new CharacterAction { name = "Hit", animationName = "hit", interrupt = true, events = none }
		}.Concat(more).ToArray();
		// This returns the "Model" child, not the character, because the player attaches its
		// renderer and attackCollider there.
		return model;
	}

	/// <summary>A fighter: the enemy prefab, or one standing in the arena.</summary>
	static AiController Fighter(string name, Transform parent, string tag, playerControl pc, float x = 0, float z = 0)
	{
		var enemy = Go(name, parent, true, tag, x, z);
		enemy.AddComponent<CapsuleCollider>();
		enemy.AddComponent<NavMeshAgent>();
		// Tagged "enemyWeapon". botAttack's Damage is not set here.
		var weapon = Go("Weapon", enemy.transform, true, "enemyWeapon");
		weapon.AddComponent<BoxCollider>();
		weapon.AddComponent<botAttack>();
		// The returned model is discarded because fighters add nothing to it.
		Animated(enemy, new AnimationEvent { functionName = "endAttack", delay = 0.6f });
		var canvas = Go("CanvasBot", enemy.transform);
		canvas.AddComponent<Billboard>();
		var ai = enemy.AddComponent<AiController>();
		ai.isAgressive = true;
		ai.reward = 20;
		ai.healthBar = Image("HealthBar", canvas.transform);
		ai.canvasBot = canvas.transform;
		ai.bloodPref = pc.blood;
		ai.weapon = weapon;
		// This attack action is separate from the helper's "isAttack" action, although both carry
		// an endAttack event at 0.6 s.
		ai.actions = new ActionsContainer
		{
			attack = new CharacterAction { name = "attack", events = new[] { new AnimationEvent { functionName = "endAttack", delay = 0.6f } } }
		};
		return ai;
	}

	static GameObject RadarPoint(string name)
	{
		var point = Go(name, prefabs);
		// Every radar point template has followRadar switched on.
		point.AddComponent<MapNavigator>().followRadar = true;
		return point;
	}

	static ShopManager Shop(GameObject host, Transform hud, string panelName)
	{
		var shop = host.AddComponent<ShopManager>();
		// Only this panel is created inactive; GameMoney goes straight on the HUD so it shows
		// outside the shop.
		var panel = Go(panelName, hud, false).transform;
		// The three prices are index-matched with weaponsImage: the Sword is 0, the Axe 300, the
		// Spear 600.
		shop.weaponsPrice = new[] { 0, 300, 600 };
		shop.weaponsImage = new[] { Sprite("Sword"), Sprite("Axe"), Sprite("Spear") };
		shop.wpImage = Image("WeaponImage", panel);
		shop.moneyIcon = Image("MoneyIcon", panel);
		shop.shopMoneyText = Text("ShopMoney", panel);
		shop.gameMoneyText = Text("GameMoney", hud);
		shop.wpPriceText = Text("WeaponPrice", panel);
		var buy = Go("BtnBuy", panel);
		buy.AddComponent<Button>();
		shop.btnBuy = Text("BuyText", buy.transform);
		shop.damageInfo = Text("DamageInfo", panel);
		shop.damageBar = BarFill("DamageBar", panel);
		shop.smokeBombAmount = Text("SmokeBombs", panel);
		shop.healthPotionAmount = Text("HealthPotions", panel);
		return shop;
	}

	static GameObject MainCamera(Transform player)
	{
		var camera = Go("Main Camera", null, true, "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		// The follow target is the player transform passed in, and the offsets are fixed numbers.
		var follow = camera.AddComponent<FollowIzometr>();
		follow.transformtomove = player;
		follow.height = 8;
		follow.distance = 10;
		follow.widht = -8;
		return camera;
	}

	static void GamePoints()
	{
		var points = Go("GamePoints").AddComponent<GamePointsManager>();
		var bots = Go("#BotPoints", points.transform).transform;
		var pots = Go("#PotPoints", points.transform).transform;
		for (int i = 0; i < 3; i++)
		{
			// BotPoints land at x 10, 0, -10 with z 0, 10, 0. PotPoints land at x -9, 0, 9 with z
			// -9, 9, -9, since (i % 2) * 2 adds 18 only for i=1.
			Point("BotPoint" + i, bots, 10 - 10 * i, 10 * (i % 2));
			Point("PotPoint" + i, pots, -9 + 9 * i, -9 + 9 * (i % 2) * 2);
		}
		// The spawn lists are read after the loop, once the holders have their three children.
		points.botSpawns = bots.Childs();
		points.potSpawns = pots.Childs();
		points.playerShopPos = Point("PlayerShopPos", points.transform, 30, 30);
		// The camera's shop position is six units beyond the player's along z.
		points.camShopPos = Point("CamShopPos", points.transform, 30, 36);
	}

	/// <summary>The ad objects, kept across scenes: built once, with a few AdsGladiators that callers pick while idle.</summary>
	static void Ads()
	{
		// Both scenes call this, and the check stops a second set of ad objects while an instance
		// is found.
		if (GBNHZshow.Instance != null)
			return;
		var ads = Go("Ads");
		ads.AddComponent<GBNHZshow>();
		for (int i = 0; i < 3; i++)
			Go("AdsGladiator", ads.transform).AddComponent<AdsGladiator>();
	}

	static GameObject Go(string name, Transform parent = null, bool active = true, string tag = null, float x = 0, float z = 0)
	{
		var go = new GameObject(name);
		// With worldPositionStays false, the position below is local to the parent; a null parent
		// places the object at the scene root.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, 0, z);
		// A null tag leaves the object's default tag unchanged.
		if (tag != null)
			go.tag = tag;
		// Deactivation comes last, after parenting and tagging. An active object under an inactive
		// parent is still inactive in the hierarchy.
		go.SetActive(active);
		return go;
	}

	static Transform Point(string name, Transform parent, float x, float z, string tag = null)
	{
		return Go(name, parent, true, tag, x, z).transform;
	}

	static Text Text(string name, Transform parent)
	{
		return Go(name, parent).AddComponent<Text>();
	}

	static Image Image(string name, Transform parent)
	{
		return Go(name, parent).AddComponent<Image>();
	}

	static SimpleBarFill BarFill(string name, Transform parent)
	{
		var go = Go(name, parent);
		go.AddComponent<Image>();
		return go.AddComponent<SimpleBarFill>();
	}

	static Bar Bar(string name, Transform parent)
	{
		var bar = Go(name, parent).AddComponent<Bar>();
		// The array is sized from total as read right after AddComponent, giving one Segment child
		// per unit of total and none when it is zero.
		bar.childsBgs = new GameObject[bar.total];
		for (int i = 0; i < bar.total; i++)
			bar.childsBgs[i] = Go("Segment" + i, bar.transform);
		return bar;
	}

	static Sprite Sprite(string name)
	{
		// The sprite carries only a name.
		return new Sprite { name = name };
	}
}
