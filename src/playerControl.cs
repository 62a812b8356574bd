/*
 * Drives the player in the arena: FixedUpdate reads the joystick axes to move and turn the body,
 * while Update regenerates health, feeds the animator, refreshes the bars and counts down the
 * potion pickup cooldown. Stats are rebuilt from ShopManager levels, ArenaUpgrades tiers and the
 * equipped ArmorController pieces. Enemy weapon triggers go through ApplyDamage, which wears the
 * most expensive armour and reduces the hit. At zero health time pauses, a lose window opens and
 * the component disables itself until NewLife or NewLifePaid brings the player back at the spawn
 * pose saved in Awake.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;

public class playerControl : MonoBehaviour
{
	static playerControl instance;
	public GameManager gc;
	public Joystick joy;
	public LayerMask raycastMask;
	CharacterController controller;
	Vector3 moveDirection;
	Quaternion playerRot;
	float joyXsin;
	float joyYsin;
	int focusY;

	public bool isImmunity;

	[Header ("-----=Stats=-----")]
	public float healthCurrent;
	public float healthMaximum;
	public float energyCurrent;
	public float energyMaximum;
	
	float armorCurrent;
	public float armorMaximum;
	public float damage;

	[Header ("-----=Weapon=-----")]
	public int weaponID;
	public weaponInfo[] weapons;
	public weaponInfo currentWeapon;
	public AnimationsHelper animationsHelper;

	[Header ("-----=Game UI=-----")]
	public Image healthBar;
	public Image enegryBar;
	public Image immunityBar;
	public Image thieveBar;
	public GameObject loseWindowADS;
	public GameObject loseWindowPAID;
	public Button btnRevivePAID;
	public int paidReviveCost;
	public Text smokeAmountText;
	public Text potionAmountText;

	public bool isAttack;
	float attackTimer;

	public ShopManager shp;

	Vector3 bloodPos;
	
	public GameObject blood;
	public GameObject smoke;
	public GameObject heal;
	public GameObject nLife;
	public GameObject thieveObj;
	public bool isThieved;
	public float immunityTimer;
	public ParticleSystem smokeEffect;
	public SkinnedMeshRenderer model;

	public Material dif;
	public Material invs;
	public attackCollider atCol;

	public Transform shadow;


	public GameObject fightNearby;

	public SimpleBarFill armorBar;

	GameObject targObj;
	/// <summary>
	/// Potion pickup cooldown in seconds. A pickup sets it to 1 and Update counts it down, so a
	/// pickup only happens while it is at or below zero.
	/// </summary>
	public float onlyOnePot = -1;
	float y;
	float ta;

	public float thieveTimer = 8;
	public int difficulty;

	Vector3 startPos;
	Quaternion startRot;

	/// <summary>
	/// Caches the first playerControl found in the scene, searching again only while the cache is
	/// null.
	/// </summary>
	public static playerControl Instance
	{
		get 
		{
			if (instance == null)
			{
				instance = FindObjectOfType<playerControl> ();
			}
			
			return instance;
		}
	}

	/// <summary>
	/// Every assignment passes armorCurrent / 10 to the armour bar, and UpdateUI assigns it each
	/// frame.
	/// </summary>
	public float ArmorCurrent
	{
		get
		{
			return armorCurrent;
		}		
		set
		{
			armorCurrent = value;
			armorBar.Fill (armorCurrent / 10);
		}
	}

	/// <summary>
	/// Saves the spawn pose that both revive paths teleport back to. It also picks the starting
	/// weapon, so weaponID must be a valid index into weapons.
	/// </summary>
	void Awake()
	{
		startPos = transform.position;
		startRot = transform.rotation;

		controller = GetComponent<CharacterController> ();
		animationsHelper = GetComponentInChildren<AnimationsHelper> ();
		fightNearby.SetActive (false);

		currentWeapon = weapons [weaponID];
	}

    /// <summary>
    /// AttackF uses atCol, which is set here. Health and energy start full only when the loaded
    /// level index is not 0.
    /// </summary>
    private void Start()
    {
		atCol = animationsHelper.target.GetComponent<attackCollider> ();

        UpdateStats();


        if (Application.loadedLevel != 0)
        {
            healthCurrent = healthMaximum;
            energyCurrent = energyMaximum;

            y = transform.position.y;

            difficulty = PlayerPrefs.GetInt("difficulty");
            SetArmorBar();
        }
    }

    /// <summary>
    /// Example: healthLvl 3 with tier1_health 0 gives 100 + 60 = 160 health, and damageLvl 5 gives
    /// 10 * 1.5 = 15 damage. Only armour pieces with a positive price add to armorMaximum.
    /// </summary>
    public void UpdateStats()
    {
        healthMaximum = 100 + shp.healthLvl * 20 + ArenaUpgrades.Instance.tier1_health;
        energyMaximum = 100 + shp.staminaLvl * 10 + ArenaUpgrades.Instance.tier1_energy;
        armorMaximum = 0;

        foreach(Armor ar in ArmorController.Instance.armor)
        {
            if(ar.CurrentItem.price > 0)
                armorMaximum += ar.CurrentItem.CurrentArmor;
        }

        damage = 10 * (1 + shp.damageLvl / 10f);
    }

	void Update ()
	{
		Regenerate ();
		UpdateAnimation ();
		UpdateUI ();

		if (onlyOnePot > 0)
			onlyOnePot -= Time.deltaTime;

		if (immunityTimer > 0)
		{
			immunityTimer -= Time.deltaTime;
			if (immunityTimer <= 0)
			{
				model.material = dif;
				smokeEffect.enableEmission = false;
			}
		}
		isImmunity = immunityTimer > 0;
	}
	
	void FixedUpdate ()
	{
		UpdateMove ();		
	}

	/// <summary>
	/// Every payout includes the tier4_kills bonus, so AddMoney(25) with tier4_kills 5 credits and
	/// shows 30.
	/// </summary>
	public void AddMoney(int count)
	{
		int val = count + ArenaUpgrades.Instance.tier4_kills;
		ShopManager.Instance.money += val;
		LootDisplay.Instance.ShowAddedMoney(val);
	}

	/// <summary>
	/// The axes are divided by 15, so a full stick gives a step of about 0.067 per physics tick.
	/// Without a CharacterController, the step drops to 30% while the current action is isAttack
	/// and is scaled by tier3_movement. Move then applies it along the current facing, and
	/// afterwards the body turns toward the input.
	/// </summary>
	void UpdateMove ()
	{
		// Загружаем Input в Vector3
		moveDirection = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"), 0f,
            CrossPlatformInputManager.GetAxis("Vertical")) / 15.0f;

		if (controller != null)    
		{
			Debug.Log("USING CONTROLLER");
			controller.Move(moveDirection);
		}
		else
		{            
			if (animationsHelper.currentAction.name == "isAttack")
				moveDirection *= .3f;

			moveDirection *= ArenaUpgrades.Instance.tier3_movement;
			Move(moveDirection);
		}

		if (moveDirection != Vector3.zero)
		{
			transform.rotation = Quaternion.LookRotation(moveDirection);
		}
	}

	void Move(Vector3 direction)
	{
		transform.position += transform.forward * direction.magnitude;
	}

	/// <summary>
	/// Besides drawing the bars, this refills energy at 3 points per second up to the maximum and
	/// recomputes the armour value every frame.
	/// </summary>
	void UpdateUI ()
	{
		healthBar.fillAmount = healthCurrent / healthMaximum;
		enegryBar.fillAmount = energyCurrent / energyMaximum;

		potionAmountText.text = shp.potionAmount.ToString();

		if (energyCurrent < energyMaximum)
			energyCurrent += Time.deltaTime * 3;        
		else
			energyCurrent = energyMaximum;

        float tmpArmor = 0;
        foreach(Armor ar in ArmorController.Instance.armor)
        {
            if(ar.CurrentItem.price > 0)
                tmpArmor += ar.CurrentItem.CurrentArmor;
        }

        // A summed armour of 33 gives ArmorCurrent 10, which the setter passes to the bar as 1.
        ArmorCurrent = tmpArmor / 3.3f;
	}

	/// <summary>
	/// Attacks only when energy covers the weapon's enegryCount. It spends that energy and makes
	/// the attack button non-interactable.
	/// </summary>
	public void AttackF ()
	{
		if (energyCurrent >= currentWeapon.enegryCount)
        {
            atCol.btnAttack.interactable = false;
			animationsHelper.SetTrigger("isAttack");
			energyCurrent -= currentWeapon.enegryCount;
		}
	}
	
	/// <summary>
	/// Needs a smoke charge and no active immunity. It swaps the model to the invs material, starts
	/// the smoke emission, spawns a smoke object that is removed after 8 seconds, sets
	/// immunityTimer to 6 and saves the reduced count.
	/// </summary>
	public void throwSmoke ()
	{
		if (!isImmunity && shp.smokeAmount > 0)
		{
			smokeEffect.enableEmission = true;
			model.material = invs;

			GameObject clone = Instantiate(smoke,transform.position,Quaternion.identity)as GameObject;
			gc.PlaySound (4, 1);
			gc.PlaySound (5, 0.2f);
			Destroy(clone,8);
		    animationsHelper.SetTrigger("isDrop");
			immunityTimer = 6;
			shp.smokeAmount--;
			shp.SavePlayerPrefs();
		}
	}
	
	/// <summary>
	/// Health does not regenerate at zero, so a dead player never recovers on their own.
	/// </summary>
	void Regenerate()
	{
		if (healthCurrent > 0 && healthCurrent < healthMaximum)
			healthCurrent += 1.5f * Time.deltaTime;
	}
	
	public void drinkPotion ()
	{
		if (shp.potionAmount > 0 && healthCurrent < healthMaximum)
		{
			StartCoroutine(DrinkCoroutine());

			shp.potionAmount--;
			gc.PlaySound (9, 1);
			gc.PlaySound (10, 3);
			animationsHelper.SetTrigger("isDrink");
			shp.SavePlayerPrefs();
		}
	}

	/// <summary>
	/// The game is paused here, so the wait uses realtimeSinceStartup. Example: 40 of 140 health
	/// with tier3_regen 0 targets 40 + 70 = 110, capped at the maximum. Each frame lerps toward the
	/// target by the fraction of the three seconds that has passed.
	/// </summary>
	IEnumerator DrinkCoroutine()
	{
		Time.timeScale = 0;		
		UIController.Instance.HealthPackScreen(true);
		BlurOptimized blur = Camera.main.GetComponent<BlurOptimized>();
		if(blur != null)
		{
			blur.enabled = true;
			blur.blurSize = 2;
		}

		float targetHealth = healthCurrent + 50 * healthMaximum / 100 + ArenaUpgrades.Instance.tier3_regen;
		if (targetHealth > healthMaximum)
			targetHealth = healthMaximum;

		float t = Time.realtimeSinceStartup + 3;
		while(t > Time.realtimeSinceStartup)
		{
			healthCurrent = Mathf.Lerp(healthCurrent, targetHealth, 1 - (t - Time.realtimeSinceStartup) / 3);
			UIController.Instance.HealthPackBar(healthCurrent / healthMaximum);
			yield return 0;
		}

		if(blur != null)
		{
			blur.enabled = false;
		}
		UIController.Instance.HealthPackScreen(false);
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// spd undoes the division by 15, so a full stick gives 1. Without an animator, values above
	/// 0.5 trigger run, smaller values trigger walk and zero triggers idle.
	/// </summary>
	void UpdateAnimation ()
	{
		float spd = moveDirection.magnitude * 15;
		if (animationsHelper.animator != null)
		{
			animationsHelper.animator.SetFloat("walk", spd);
		}
		else if (spd > 0)
		{
			if (spd > .5f) animationsHelper.SetTrigger("run");
			else animationsHelper.SetTrigger("walk");
		}else{
			animationsHelper.SetTrigger("idle");
		}
		
		// Death pauses time, shows the ad window and runs the first AdsGladiator whose delayTimer
		// has elapsed, if any. Disabling the component stops this branch from repeating until a revive
		// re-enables it. The difficulty preference is overwritten with 1.
		if (healthCurrent <= 0)
		{
			Time.timeScale = 0;
            loseWindowADS.SetActive(true);

		    AdsGladiator[] array = FindObjectsOfType<AdsGladiator>();
		    AdsGladiator gl = array.FirstOrDefault(g => g.delayTimer <= 0);
            gl?.ExecuteNow(0);

			animationsHelper.SetBool("isDeath", true);
            LANRIDORFlurry.Instance.pEndTimedEvent("Game started");
			enabled = false;

			difficulty = PlayerPrefs.GetInt ("difficulty");
			PlayerPrefs.SetInt ("difficulty", 1);
		}
	}

	/// <summary>
	/// Hides every weapon, shows weapons[weaponID] and sends its weaponClass to the animator as
	/// attackId.
	/// </summary>
	public void ChangeWeapon ()
	{
		foreach (weaponInfo w in weapons)
		{
			w.gameObject.SetActive(false);
		}

		currentWeapon.gameObject.SetActive(false);
		weapons [weaponID].gameObject.SetActive(true);
		currentWeapon = weapons [weaponID];

		if (animationsHelper.animator != null)
	    {
			animationsHelper.animator.SetInteger("attackId",  currentWeapon.weaponClass);  
		}
	}

	public void ChangeWeapon (weaponInfo weapon)
	{
		foreach (weaponInfo w in weapons)
		{
			w.gameObject.SetActive(false);
		}
		
		currentWeapon.gameObject.SetActive(false);
		currentWeapon = weapon;
		currentWeapon.gameObject.SetActive(true);
		
		if (animationsHelper.animator != null)
		{
			animationsHelper.animator.SetInteger("attackId",  currentWeapon.weaponClass);  
		}
	}

	/// <summary>
	/// Charges paidReviveCost, then revives like NewLife.
	/// </summary>
	public void NewLifePaid ()
	{
		ShopManager.Instance.money -= paidReviveCost;
		healthCurrent = 50 * healthMaximum / 100;
		loseWindowPAID.SetActive(false);
		Time.timeScale = 1;
		if (animationsHelper.animator != null)
			animationsHelper.animator.SetBool("isDeath", false);
		transform.position = startPos;
		transform.rotation = startRot;
		enabled = true;
	}

	public void NewLife ()
	{
		healthCurrent = 50 * healthMaximum / 100;
		loseWindowADS.SetActive(false);
		Time.timeScale = 1;
		if (animationsHelper.animator != null)
			animationsHelper.animator.SetBool("isDeath", false);
		transform.position = startPos;
		transform.rotation = startRot;
        enabled = true;
	}
	
	/// <summary>
	/// Only the most expensive equipped piece absorbs the hit. If that piece has armorIndex 1,
	/// another piece of the same price wears as well. Example: absorbtion 0.5, a hit of 20 and
	/// tier2_armor 0 give num 10, so each absorbing piece loses 0.5 armour and health falls by (1 -
	/// 0.2) * 20 = 16. With no priced armour, f stays 0 and the full hit lands.
	/// </summary>
	public void ApplyDamage (int count)
	{
		Item targetArmor = null;
		Item secondaryArmor = null;
		float maxPrice = 0;
		Debug.Log("ArmorTotal = " + ArmorController.Instance.armor.Length);
		foreach(Armor ar in ArmorController.Instance.armor)
		{
			Debug.Log(ar.armorIndex + " : " + ar.CurrentItem.price);
			if(ar.CurrentItem.price > maxPrice)
			{
				targetArmor = ar.CurrentItem;
				maxPrice = targetArmor.price;
				if(ar.armorIndex == 1)
					secondaryArmor = ArmorController.Instance.armor.Select(a => a.CurrentItem).FirstOrDefault(i => i.price == maxPrice && i != targetArmor);
				else
					secondaryArmor = null;
			}
		}
		float f = 0;
		if(targetArmor != null)
		{
			f = targetArmor.absorbtion;
			float num = count * f / (1 + ArenaUpgrades.Instance.tier2_armor * 0.25f);
			targetArmor.CurrentArmor -= num / 20;
			if(secondaryArmor != null)
				secondaryArmor.CurrentArmor -= num / 20;
		}
		healthCurrent -= (1 - f / 2.5f) * count;

        SetArmorBar();
	}

    void SetArmorBar()
    {
        float tmpArmor = 0;
        foreach (Armor ar in ArmorController.Instance.armor)
        {
            if (ar.CurrentItem.price > 0)
                tmpArmor += ar.CurrentItem.CurrentArmor;
        }

        ArmorCurrent = tmpArmor / 3.3f;
    }

	/// <summary>
	/// While isImmunity is set, enemy weapon hits are ignored. Otherwise blood spawns 1.25 above
	/// the player, damage is applied and the weapon's BoxCollider is switched off so one swing
	/// hurts only once.
	/// </summary>
	void OnTriggerEnter (Collider coll)
	{
		if (coll.CompareTag ("enemyWeapon"))
		{		
			if (!isImmunity)
			{			
				bloodPos = new Vector3(transform.position.x, transform.position.y+1.25f, transform.position.z);
				var clone = Instantiate(blood, bloodPos, Quaternion.identity) as GameObject;
				clone.transform.parent = GameObject.FindGameObjectWithTag("enemyBox").transform;
				Destroy(clone,5);
				ApplyDamage(coll.GetComponent<botAttack>().Damage);
				coll.GetComponent<BoxCollider>().enabled = false;
				if(GamePrefabs.Instance.swordSound != null)
					GamePrefabs.Instance.swordSource.PlayOneShot(GamePrefabs.Instance.swordSound);
			}
		}else if (coll.CompareTag ("potion") && onlyOnePot <= 0)
        {
            Destroy(coll.gameObject);
			BotSpawner.Instance.FreePotSpot(coll.gameObject);
			onlyOnePot = 1;
			ShopManager.Instance.potionAmount++;
			ShopManager.Instance.SavePlayerPrefs();
        }
		else if (coll.CompareTag ("targetPos"))
		{
			// Entering a targetPos zone shows thieveObj and remembers the zone. OnTriggerExit
			// hides it again and resets thieveTimer to 8.
			thieveObj.SetActive(true);		
			targObj = coll.gameObject;
		}
		else if (coll.CompareTag ("door"))
		{
			Animator anim = coll.GetComponent<Animator> ();
			if (anim != null) anim.SetBool("isOpen", true);
			if(gc != null) gc.PlaySound (2, 1);
		}
		
	}

	void OnTriggerExit (Collider coll)
	{
		if (coll.CompareTag ("door"))
		{
			Animator anim = coll.GetComponent<Animator> ();
			if (anim != null) anim.SetBool("isOpen", false);
			gc.PlaySound (2, 1);
		}
		else if (coll.CompareTag ("targetPos"))
		{
			thieveObj.SetActive(false);		
			targObj = null;
			thieveTimer = 8;
		}
	}
}
