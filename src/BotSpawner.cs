/*
 * Spawns enemies and healing pots at points from GamePointsManager, using prefabs from
 * GamePrefabs, and keeps a capped list of live bots. Bots join the list through AddBot and leave
 * it through RemoveBot. SpawnBot only instantiates, so the count that SpawnBotIfNone and
 * SpawnBotIfNotMax check changes through those two calls alone. Pot points stay reserved in
 * occupiedPotSpots until FreePotSpot releases them, and player is set in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BotSpawner : MonoBehaviour {
	
	private static BotSpawner instance;
	private int maxBots = 5;
	private Transform player;
	private List<AiController> spawnedBots;
	private Dictionary<GameObject, Transform> occupiedPotSpots;

	public NPC[] npcs;
	public float maxDistanceToPlayer = 20;
	public float sqrMaxDistanceToPlayer;

	public static BotSpawner Instance {
		get {
			if(instance == null)
				instance = FindObjectOfType<BotSpawner>();
			return instance;
		}
	}

	public void AddBot(AiController bot) {
		// Past five registered bots, or before Awake creates the list, the bot's GameObject is
		// destroyed instead, so a sixth bot never stays.
		if(spawnedBots != null && spawnedBots.Count < maxBots) {
			spawnedBots.Add(bot);
		}
		else Destroy(bot.gameObject);
	}

	public void RemoveBot(AiController bot) {
		spawnedBots.Remove(bot);
	}

	void Awake() {
		// Squared once so the per-bot distance checks need no square root, for example 20 gives
		// 400; this replaces any inspector value of sqrMaxDistanceToPlayer.
		sqrMaxDistanceToPlayer = maxDistanceToPlayer * maxDistanceToPlayer;
		spawnedBots = new List<AiController>();
		occupiedPotSpots = new Dictionary<GameObject, Transform>();
	}

	void Start() {
		player = playerControl.Instance.transform;
	}

	void Update() {

	}

	public void SpawnPot() {
		if(GamePrefabs.Instance.goodies != null) {
			// Picks the point farthest from the player that no live pot holds, and returns if
			// every point is taken.
			var spot = GamePointsManager.Instance.potSpawns
				.OrderByDescending(go => Vector3.Distance(go.transform.position, player.position))
				.FirstOrDefault(tr => !occupiedPotSpots.Values.Contains(tr));
			if(spot == null)
				return;

			var pot = Instantiate(GamePrefabs.Instance.goodies.RandomItem(), spot.position + VectorExtensions.XZ(VectorExtensions.RandomVector()),
							  Quaternion.identity) as GameObject;
			occupiedPotSpots.Add(pot, spot);
		}
	}

	public void FreePotSpot(GameObject pot) {
		occupiedPotSpots.Remove(pot);
	}

	public void SpawnBot() {
		if(GamePrefabs.Instance.enemies != null) {
			Instantiate(GamePrefabs.Instance.enemies.RandomItem(), GamePointsManager.Instance.botSpawns.RandomItem().transform.position + VectorExtensions.XZ(VectorExtensions.RandomVector()),
							  Quaternion.identity);
		}
	}

	public void SpawnBotIfNone() {
		if(spawnedBots.Count == 0)
			SpawnBot();
	}

	public void SpawnBotIfNotMax() {
		if(spawnedBots.Count < maxBots)
			SpawnBot();
	}

	void SpawnNPCs() {
		foreach (var type in npcs) {
			foreach (var spn in type.points) {
				var point = spn;
				Instantiate(type.prefab.RandomItem(), point.position, point.rotation);
			}
		}
	}

	IEnumerator CheckDisableBots() {
		yield return new WaitForSeconds(0.1f);
		
		int step = 5;
		while(true) {
			
			// Checks five bots per frame in (count + 4) / 5 batches, so 12 bots are handled as
			// indices 0-4, 5-9 and 10-11 over three frames, and then the pass starts again.
			for(var i = 0; i < (spawnedBots.Count + step - 1) / step; i++) {
				for(var j = step * i; j < step * i + step && j < spawnedBots.Count; j++) {
					float sqrDistance = (player.position - spawnedBots[j].transform.position).sqrMagnitude;
					spawnedBots[j].gameObject.SetActive(sqrDistance < sqrMaxDistanceToPlayer);
				}
				
				yield return 0;
			}
			yield return 0;
		}
	}
}
