/*
 * A scene registry of prefabs, radar markers and sword audio, reached through a singleton that is
 * looked up with FindObjectOfType on first access and then cached. BotSpawner draws enemies and
 * goodies from it, and HealPotion draws radarPointYellow.
 */
using UnityEngine;

public class GamePrefabs : MonoBehaviour {
	private static GamePrefabs instance;
	
	public GameObject[] obstacles;  
	public GameObject[] goodies;
	public GameObject[] guards;
	public GameObject[] enemies;
	public GameObject[] npcs;		
	public GameObject[] peaceful;	
	public GameObject[] bosses;
	public GameObject radarPoint;
	public GameObject radarPointRed;
	public GameObject radarPointYellow;
	public GameObject adsGladiator;

	public AudioSource swordSource;
	public AudioClip swordSound;
	
	public static GamePrefabs Instance {
		get {
			if (instance == null)
				instance = FindObjectOfType<GamePrefabs>();
			return instance;
		}
	}
	
	void Start () {
		
	}	

	void Update () {
		
	}
}
