/*
 * A singleton, found on first access, that holds the bot, pot, shop-player and shop-camera points.
 * Because of ExecuteInEditMode, Awake also runs in the editor, so botSpawns and potSpawns, when
 * null, are filled from Childs() of the "#BotPoints" and "#PotPoints" children.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GamePointsManager : MonoBehaviour {
	private static GamePointsManager instance;

	public Transform[] botSpawns;
	public Transform[] potSpawns;
	public Transform playerShopPos;
	public Transform camShopPos;
	
	public static GamePointsManager Instance {
		get {
			if (instance == null)
				instance = FindObjectOfType<GamePointsManager>();
			return instance;
		}
	}

	void Awake() {
		Initialize();
	}

	void OnEnable() {
		
	}

	void Update() {
	}

	void Initialize() {
		if(botSpawns == null)
			botSpawns = transform.Find("#BotPoints").Childs();
		if(potSpawns == null)
			potSpawns = transform.Find("#PotPoints").Childs();
	}
}
