/*
 * While enabled, moves the player and main camera to the shop points, hides enemyBox, and puts
 * everything back in OnDisable. Button indices map to armor slots: 0 is slot 0, 1 is slots 1 and 2
 * together, and 2 is slot 3. Buying charges ShopManager, pushes another owned entry onto the
 * slot's stack with full durability, and saves through ArmorController.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArmorShop : MonoBehaviour {
	
	public ArmorController armorController;

	public Text[] buyTexts;
	public Text[] boughtTexts;


	public Bar mainBar;
	public Bar shopBar;
    public SimpleBarFill trueBar;

	private Transform player;
	private Vector3 playerPos;
	private Quaternion playerRot;

	private FollowIzometr cam;
	private Quaternion camRot;


	private GameObject enemyBox;

	void Awake()
	{
		armorController = ArmorController.Instance;
		player = playerControl.Instance.transform;
		// GetComponentsInChildren lists mainBar's own Bar first, so index 1 is the first Bar
		// beneath it, inactive ones included.
		shopBar = mainBar.GetComponentsInChildren<Bar>(true)[1];
	}
	void OnEnable()
	{
		armorController = ArmorController.Instance;

		LoadPrefs();

		// Saved here so that OnDisable can restore them.
		playerPos = player.position;
		playerRot = player.rotation;
		player.position = GamePointsManager.Instance.playerShopPos.position;
		player.rotation = GamePointsManager.Instance.playerShopPos.rotation;
		enemyBox = GameObject.FindGameObjectWithTag("enemyBox");
		if(enemyBox != null)
		{
			enemyBox.SetActive(false);
		}
		if(cam == null)
		{
			cam = Camera.main.GetComponent<FollowIzometr>();
		}
		camRot = cam.transform.rotation;
		cam.enabled = false;
		cam.transform.position = GamePointsManager.Instance.camShopPos.position;
		cam.transform.rotation = GamePointsManager.Instance.camShopPos.rotation;

		UpdateGUI(true);
        playerControl.Instance.animationsHelper.animation.Play("idle");
	}

	void OnDisable()
	{
		player.position = playerPos;
		player.rotation = playerRot;
		if(enemyBox != null)
		{
			enemyBox.SetActive(true);
		}
		armorController.LoadPlayerPrefs();
		for (int i = 0; i < armorController.armor.Length; i++) 
		{
			armorController.armor[i].Initialize();
		}
		cam.transform.rotation = camRot;
		cam.enabled = true;
	}

	void Update()
	{

	}


	void LoadPrefs()
	{
		for (int i = 0; i < armorController.armor.Length; i++) 
		{
			var data = armorController.armor[i];
			// Shows owned count as stack size minus the base entry.
			boughtTexts[i < 3 ? i : i - 1].text =  (data.indexes.Count - 1).ToString();
		}
	}

	public void BuyItem(int index)
	{
		// Button 2 buys slot 3.
		if(index == 2)
		{
			index = 3;
		}
		bool again, paid = false;
		do
		{
			var armor = armorController.armor[index];
			var item = armor.CurrentItem;
			var lastIndex = armor.indexes.LastItem();
			// Remembers every slot's selection so it can be restored after LoadPlayerPrefs reloads
			// the slots below.
			var was = new int[armorController.armor.Length];
			for (int i = 0; i < was.Length; i++) 
			{
				was[i] = armorController.armor[i].indexes.LastItem();
			}
			// Slot 2 is reached only through the second loop pass for button 1. It is not charged
			// again: it is granted only if slot 1's purchase was paid.
			if(index == 2 ? paid : (paid = ShopManager.Buy(item.price)))
			{
				armorController.LoadPlayerPrefs();
				// Pushing adds one owned piece; its durability key uses the new Count − 1 and the
				// item's full armor value.
				armor.indexes.Add(lastIndex);
				var health = armor.items[lastIndex].armor;
				PlayerPrefs.SetFloat("armorHealth" + index + "_" + (armor.indexes.Count - 1),health);
				armor.items[armor.indexes.LastItem()].CurrentArmor = health;

				armorController.SavePlayerPrefs();
			}
			armorController.LoadPlayerPrefs();
			for (int i = 0; i < was.Length; i++) 
			{
				armorController.armor[i].Index = was[i];
			}
			for (int i = 0; i < was.Length; i++) 
			{
				armorController.armor[i].Initialize();
			}
			UpdateGUI(true);
			again = index == 1;
			if(again)
			{
				index = 2;
			}
		}
		while(again);
	}

	public void NextItem(int index)
	{
		// Button 1 steps slots 1 and 2 together; steps past either end are ignored by the Index
		// setter.
		if(index == 0) 		{armorController.armor[0].Index++; }
		if(index == 1) 		{armorController.armor[1].Index++;
			armorController.armor[2].Index++;}
		if(index == 2) 		{armorController.armor[3].Index++; }
		foreach (var item in armorController.armor) 
		{
			item.Initialize();
		}
		UpdateGUI();
	}
	public void PrevItem(int index)
	{
		if(index == 0) 		{armorController.armor[0].Index--; }
		if(index == 1) 		{armorController.armor[1].Index--;
			armorController.armor[2].Index--;}
		if(index == 2) 		{ armorController.armor[3].Index--; }
		foreach (var item in armorController.armor) 
		{
			item.Initialize();
		}
		UpdateGUI();
	}
	public void UpdateGUI(bool fromBuy = false)
	{
		for(int i = 0; i< armorController.armor.Length; i++)
		{
			// Maps slots 0, 1, 2, 3 to texts 0, 1, 1, 2, matching the paired button.
			var textIndex = i<2? i:i-1;
			buyTexts[textIndex].text = armorController.armor[i].CurrentItem.price + "\nBUY";
			buyTexts[textIndex].transform.parent.gameObject.SetActive(true);

            boughtTexts[textIndex].text = (armorController.armor[i].indexes.Count - 1).ToString();
		}
		var totalArmor = 0f;
		foreach (var item in ArmorController.Instance.armor) 
		{
			if(item.CurrentItem.price > 0)
				totalArmor += item.CurrentItem.CurrentArmor;
		}
		// Sums current durability of priced items only, then truncates; for example, 20 / 3.3 =
		// 6.06 fills 6 segments.
		mainBar.Fill = (int)(totalArmor / 3.3f);
		shopBar.Fill = (int)(totalArmor / 3.3f);
	}
}
