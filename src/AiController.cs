/*
 * Runs one bot, either a hostile one or an ally. Awake attaches a radar marker and a random model,
 * and registers the bot with BotSpawner unless it is standing or a boss. FixedUpdate chases the
 * current aggro target with the NavMeshAgent and attacks on a random timer once within 1.5 units.
 * The target is picked by AggroNow from live "enemy"-tagged bots and the player, and is picked
 * again every 4–10 seconds, or sometimes switched to whoever just hit it. OnTriggerEnter applies
 * damage and switches the capsule collider off, and Update switches it back on 0.5 seconds later,
 * so no more trigger hits arrive in that gap. Other bots read the died flag to drop a dead target.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class ActionsContainer
{
	/// <summary>
	/// Act runs only when this action has at least one event; CheckEvents in Awake fills any event
	/// that has no target object with the bot's own weapon.
	/// </summary>
	public CharacterAction attack;
}

public class AiController : MonoBehaviour {
//--Static--

	static GameObject [] wayPoints;
	/// <summary>
	/// The tag lookup runs again whenever the cache is null or its first object has been destroyed,
	/// because Unity's == null is true for destroyed objects.
	/// </summary>
	public static GameObject [] WayPoints {
		get {
			if(wayPoints == null || wayPoints[0] == null){
				wayPoints = GameObject.FindGameObjectsWithTag("botWayPoint");
			}
			return wayPoints;
		}
	}
	static GameObject [] runawayPoints;
	/// <summary>
	/// Cached in the same way as WayPoints, but for "runawayPoint" objects.
	/// </summary>
	public static GameObject [] RunawayPoints {
		get {
			if(runawayPoints == null || runawayPoints[0] == null){
				runawayPoints = GameObject.FindGameObjectsWithTag("runawayPoint");
			}
			return runawayPoints;
		}
	}
	
//--Settings--

    public GameObject [] models;

    /// <summary>
    /// Start overwrites this with healthMaximum, so a value set in the inspector is not kept.
    /// </summary>
    public float healthCurrent;
    public float healthMaximum;
    public int damage;
    private playerControl player;
    public AnimationsHelper animationsHelper;
	public GameObject blood;
    public GameObject weapon;
	public Image healthBar;
	public Transform canvasBot;
	/// <summary>
	/// Allies take the other branch of OnTriggerEnter: only "enemyWeapon" hits matter, with damage
	/// read from the weapon's policeBaton.
	/// </summary>
	public bool isAlly;
	/// <summary>
	/// Must be true before the bot chases or attacks; any weapon hit sets it.
	/// </summary>
	public bool isAgressive;
	/// <summary>
	/// Peaceful bots get a yellow radar marker, ignore every trigger, never fight, and slowly face
	/// the player in Rotate.
	/// </summary>
	public bool isPeaceful;
	/// <summary>
	/// Standing bots skip registration with the spawner and all walk animation; Update also sets
	/// this once the agent is off the NavMesh.
	/// </summary>
	public bool isStanding;
	/// <summary>
	/// Records at Awake whether the bot skipped spawner registration, so OnDestroy unregisters only
	/// bots that were added.
	/// </summary>
	public bool wasStanding;
	public bool isBoss;
	public Transform runawayPoint;
	public int reward; 
	public GameObject radarPoint;
	public GameObject bloodPref;
	private bool playerIsAlive = true;
	/// <summary>
	/// Seconds spent in the dead state; after 1 second one blood pool is spawned and the component
	/// disables itself.
	/// </summary>
	private float bloodTime;

	public botAttack bA;
	public int wpDamage;
	public ActionsContainer actions;

	/// <summary>
	/// Counts down in Update; at zero AggroNow picks a target again and resets it to 4–10 seconds
	/// (3–5 for the first pick).
	/// </summary>
	private float timerToAggro;
    public bool died;
//--Privat--
	private float randomAttack;
	/// <summary>
	/// Time since a hit switched the collider off.
	/// </summary>
	private float t;
	/// <summary>
	/// Attack time; it also grows while chasing, so a bot that reaches its target after a long
	/// chase swings at once.
	/// </summary>
	private float tForAttack = 0f;
	private CapsuleCollider caps;
	private Vector3 bloodPos;
	private Vector3 randomPos;
	private NavMeshAgent agent;
	public Transform aggroTransform;
	
//--Methods--
	void Awake(){
		if( !isPeaceful ){
			radarPoint = Instantiate(GamePrefabs.Instance.radarPointRed) as GameObject;
		}else{
			radarPoint = Instantiate(GamePrefabs.Instance.radarPointYellow) as GameObject;
		}

		bA = GetComponentInChildren<botAttack>();

		radarPoint.transform.parent = transform;
		if(!isStanding && !isBoss){
			BotSpawner.Instance.AddBot(this);
		}else{
			wasStanding = true;
		}

		if(models != null && models.Length > 0){
			var model = Instantiate(models.RandomItem()) as GameObject;
			model.transform.parent = transform;
			model.transform.localPosition = Vector3.zero;
			model.transform.localRotation = Quaternion.identity;
		}

		timerToAggro = UnityEngine.Random.Range(3f,5f);

		// CheckEvents assumes actions.attack and its events array are assigned.
		CheckEvents();
	}

		void OnDestroy()
		{
			// BotSpawner.Instance may already be gone when objects are torn down, so it is
			// null-checked.
			if(!wasStanding && BotSpawner.Instance != null)
			{
				BotSpawner.Instance.RemoveBot(this);
			}

		}

	void Start () {
        animationsHelper = GetComponentInChildren<AnimationsHelper>();

        // Called before wpDamage and healthMaximum are read below, so values it applies to them
        // are the ones used.
        GameMode.Instance.SetNewbornAiStats(this);

		if( bA != null){
			bA.Damage = wpDamage;
		}
        player = playerControl.Instance;
        // The player is the first target until the aggro timer or a hit changes it.
        aggroTransform = player.transform;
        randomAttack = UnityEngine.Random.Range(0.8f,1f); 
        caps = GetComponent<CapsuleCollider>(); 
        agent = GetComponent<NavMeshAgent>();
        healthCurrent = healthMaximum;
		// Bots live under the "enemyBox" object; ArmorShop deactivates that object, which hides
		// every bot while the shop is open.
		transform.parent = GameObject.FindGameObjectWithTag("enemyBox").transform;
		if(playerControl.Instance != null){
			blood = playerControl.Instance.blood;
		}
	}

	void Update() {
		if(healthCurrent > 0){
			// For example, 30 of 120 health fills a quarter of the bar.
			healthBar.fillAmount = healthCurrent /healthMaximum;
			Rotate();
		}else{
            // While dead, Die runs every frame; disabling the component after 1 second stops
            // Update, so only one blood pool is created.
            Die();
			bloodTime += Time.deltaTime;
			if(bloodTime >= 1){
				GameObject blood = Instantiate(bloodPref, new Vector3(transform.position.x,61.869f,transform.position.z),Quaternion.identity) as GameObject;
				blood.transform.parent = transform;
				this.enabled = false;
			}
		}
        if(!caps.enabled && healthCurrent > 0)
        {
            t += Time.deltaTime;
            if(t > 0.5f)
            {
                caps.enabled = true;
                t=0;
            }
        }
		// This is never cleared here, so a bot that leaves the NavMesh stops its walk animation
		// for good.
		if(!agent.isOnNavMesh){
			isStanding = true;
		}

		timerToAggro -= Time.deltaTime;
		if(timerToAggro < 0){
			AggroNow();
		}

    }

    void FixedUpdate()
    {
        // Speed is the ratio of actual to maximum agent speed. For example, 1.5 of 3 gives 0.5:
        // over 0.1, so "walk" fires, but not over 0.5, so "run" does not.
        if(!isStanding){
            if(!isPeaceful)
            {
                if(animationsHelper.animator != null){
                    animationsHelper.animator.SetFloat("Speed",agent.velocity.magnitude / agent.speed);
                }else{
                    float speed = agent.velocity.magnitude / agent.speed;

                        if(speed>0.1f){
                            
                        animationsHelper.SetTrigger("walk");
                            if(speed>0.5f)
                            {
                                animationsHelper.SetTrigger("run");
                            }
                        }else{
                            animationsHelper.SetTrigger("idle");
                        }
                }
            }
            else if(animationsHelper.animator != null){
			    animationsHelper.animator.SetFloat("Speed",agent.velocity.magnitude / agent.speed * 0.4f);
            }
        }
        // Combat needs a hostile, aggressive, non-peaceful bot and a living player without
        // immunity.
        if (!isAlly && isAgressive && !isPeaceful && playerIsAlive && !player.isImmunity && player.healthCurrent >0)
        {
		    if(aggroTransform != null){
			    // If the target is a bot that has died, a new target is picked.
			    if(aggroTransform.CompareTag("enemy") && aggroTransform.GetComponentInParent<AiController>().died){
				    AggroNow();
			    }else if(Vector3.Distance(transform.position, aggroTransform.position) >1.5)
                {
                    agent.SetDestination(aggroTransform.position);
                    tForAttack += Time.fixedDeltaTime;
                }else{
                    // Turns only around the vertical axis; for example, with a fixed step of 0.02
                    // the bot covers 20% of the remaining angle each step.
                    Vector3 direction = aggroTransform.position - transform.position;
                    direction.y = 0;
                    Quaternion rotation = Quaternion.LookRotation(direction);
                    transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.fixedDeltaTime * 10f);

                    tForAttack += Time.fixedDeltaTime;

                    if(tForAttack >= randomAttack)
                    {
                        if(actions.attack != null && actions.attack.events != null && actions.attack.events.Length > 0 ){
							actions.attack.Act();
						}
                        animationsHelper.SetTrigger("isAttack");
                        tForAttack = 0f;
                        randomAttack = UnityEngine.Random.Range(0.8f,2f);
                    }
                }
            }else{
				// A null or destroyed target gets replaced at once.
				AggroNow();
            }
        }
    }

    void OnTriggerEnter(Collider coll)
    {
		if(isPeaceful){return;}
        if (!isAlly)
		{
            if (coll.CompareTag("weapon"))
            {
				player.gc.PlaySound(UnityEngine.Random.Range(6,9),0.7f);
                isAgressive = true;
                bloodPos = new Vector3(transform.position.x, transform.position.y + 1.25f, transform.position.z);
				GameObject blood = Instantiate(this.blood, bloodPos, Quaternion.identity) as GameObject;
                Destroy(blood, 5f);
				// Damage is the weapon's damage plus the player's damage plus the upgrade bonus;
				// for example, 10 + 5 + 3 takes 18 health.
				healthCurrent -= (player.currentWeapon.damage + player.damage + ArenaUpgrades.Instance.tier2_damage);
				// The integer Range(0,2) returns 0 or 1, so the bot switches to the hitter half
				// the time.
				if(UnityEngine.Random.Range(0,2) == 0){
					AggroBully(coll.transform);
				}
                // On a kill the bot notifies the game mode, pays the reward, saves the shop prefs,
                // hides its UI and radar marker, and is destroyed after 5 seconds.
                if (healthCurrent <= 0f)
                {
                    Die();
                    GameMode.Instance.NoticeKill();
                    playerControl.Instance.AddMoney(reward);
                    animationsHelper.SetBool("isDeath", true);
                    agent.enabled = false;
					caps.enabled = false; 
					canvasBot.gameObject.SetActive(false);
					radarPoint.SetActive(false);
					FindObjectOfType<ShopManager>().SavePlayerPrefs();

					this.enabled = false;
					Destroy(gameObject, 5f);
                }
                caps.enabled = false; 
                t = 0f;
				if(GamePrefabs.Instance.swordSound != null){
					GamePrefabs.Instance.swordSource.PlayOneShot(GamePrefabs.Instance.swordSound);
				}
            }
            else if (coll.CompareTag("enemyWeapon"))
            {
				// Counts only hits from another bot's weapon, never this bot's own, and only when
				// that bot is targeting this one.
				if(coll.gameObject != bA.gameObject && coll.GetComponentInParent<AiController>().aggroTransform == transform)
				{
					isAgressive = true;
					bloodPos = new Vector3(transform.position.x, transform.position.y + 1.25f, transform.position.z);
					GameObject blood = Instantiate(this.blood, bloodPos, Quaternion.identity) as GameObject;
					blood.transform.parent = GameObject.FindGameObjectWithTag("enemyBox").transform;
					Destroy(blood, 5f);
                    // Takes 8% of current health, and only while health is above a quarter of the
                    // maximum. With a maximum of 100 that gives 100, 92, 84.64 and so on, then
                    // nothing once health reaches 25 or less, so bots cannot kill each other.
                    if (healthCurrent > 0.25 * healthMaximum){
						healthCurrent -= healthCurrent * 0.08f;
					}
					caps.enabled = false; 
					t = 0f;
					if(GamePrefabs.Instance.swordSound != null){
						GamePrefabs.Instance.swordSource.PlayOneShot(GamePrefabs.Instance.swordSound);
					}
					if(UnityEngine.Random.Range(0,2) == 0){
						AggroBully(coll.GetComponentInParent<AiController>().transform);
					}
				}
            }else if(coll.CompareTag("door")){
				coll.GetComponent<Animator>().SetBool("isOpen",true);
			player.gc.PlaySound(2);

			}
        }
		else
		{ 
			// An ally can die from baton hits but pays no reward and is not destroyed here.
			if (coll.CompareTag("enemyWeapon"))
			{
				animationsHelper.SetTrigger("Hit");
				bloodPos = new Vector3(transform.position.x, transform.position.y + 1.25f, transform.position.z);
				GameObject blood = Instantiate(this.blood, bloodPos, Quaternion.identity) as GameObject;
				healthCurrent -= coll.GetComponent<policeBaton>().Papa.damage;
				if (healthCurrent <= 0f)
				{
					Die();
					animationsHelper.SetBool("isDeath", true);
					agent.enabled = false;
					caps.enabled = false; 
					canvasBot.gameObject.SetActive(false);
					this.enabled = false;
				}
				caps.enabled = false; 
				t = 0f;
			}
		}
	}

	void RunAway(){
		// The null check makes the speed doubling happen only once.
		if(runawayPoint == null){
			agent.speed *= 2;
			runawayPoint = RunawayPoints.RandomItem().transform;
			agent.SetDestination(runawayPoint.position);
		}
	}

	/// <summary>
	/// Coroutine that loops until a runaway point is set. Each pass has a 10% chance to head for a
	/// random runaway point and stop; otherwise it picks a new waypoint when within 2 units and
	/// waits 5–10 seconds. When off the NavMesh it retries after 1–2 seconds.
	/// </summary>
	private IEnumerator RandomWalk(){
		while(runawayPoint == null) {
			if(agent.isOnNavMesh){
				if(UnityEngine.Random.value < 0.1f){
					agent.SetDestination(RunawayPoints.RandomItem().transform.position);
					yield break;
				}else{
					if(agent.remainingDistance < 2){
						agent.SetDestination(WayPoints.RandomItem().transform.position);
					}
					yield return new WaitForSeconds(5 + UnityEngine.Random.value * 5);
				}
			}else{
				yield return new WaitForSeconds(1 + UnityEngine.Random.value);
			}
		}
	}

    void Die()
    {
        died = true;
    }

    void Rotate()
    {
		if(isPeaceful){
			// Uses the frame time as the Lerp factor, so the bot turns gradually rather than
			// snapping.
			Vector3 direction = VectorExtensions.XZ(playerControl.Instance.transform.position, transform.position) - transform.position;
			transform.forward = Vector3.Lerp(transform.forward,direction,Time.deltaTime);
		}
    }

    void CheckEvents(){
		foreach (var item in actions.attack.events) {
			if(item != null && item.go == null){
				item.go = bA.gameObject;
			}
		}			
	}

	/// <summary>
	/// Adds one player entry per live bot found, so whenever other bots exist the player is chosen
	/// half the time. For example, with 3 bots each bot has a 1/6 chance. It expects an
	/// AiController on every "enemy"-tagged object.
	/// </summary>
	void AggroNow(){
		List<Transform> enemies = new List<Transform>(System.Array.ConvertAll(GameObject.FindGameObjectsWithTag("enemy"), 
			go => go.transform).Where(tr => !tr.GetComponent<AiController>().died));
		enemies.Remove(transform);
		var count = enemies.Count;
		for(int i = 0; i < count; i++){
			enemies.Add(player.transform);
		}
		if(count == 0){enemies.Add(player.transform);}

		aggroTransform = enemies.RandomItem();
			
		
		timerToAggro = UnityEngine.Random.Range(4f,10f);
	}
	/// <summary>
	/// Targets the attacker and postpones the next random pick by 4–10 seconds.
	/// </summary>
	void AggroBully(Transform bully){
		aggroTransform = bully;
		timerToAggro = UnityEngine.Random.Range(4f,10f);
	}
}
