/*
 * Manages one armor slot. The last entry of a stack of item indices is the shown item, and Count −
 * 1 is the number of pieces owned. Initialize shows only the current item's model and loads its
 * durability from the PlayerPrefs key built from armorIndex and Count − 1. DestroyItem pops a
 * worn-out piece.
 */
using UnityEngine;
using System.Collections.Generic;

public class Armor : MonoBehaviour
{
	public ArmorType type;
	public int armorIndex;
	/// <summary>
	/// Awake seeds this with a single 0, and DestroyItem never removes that base entry.
	/// </summary>
	public List<int> indexes;
	public int Index
	{
		get{return indexes.LastItem();}
		set
		{
			// Out-of-range values are ignored (with 4 items, setting 4 keeps the old index), but
			// Initialize still runs.
			if(value >= 0 && value < items.Length)
			{
				indexes[indexes.Count - 1] = value;
			}
			Initialize(); 
		}
	}

	void Start()
	{
		Initialize();
	}

	public Item CurrentItem
	{
		get{return items[Index];}
	}
	public Item[] items;


	void Awake()
	{
		foreach (var item in items) 
		{
			item.parent = this;
		}
		indexes = new List<int>();
		indexes.Add(0);
		Initialize();
	}

	void Update()
	{

	}

	public void DestroyItem()
	{
		if(indexes.Count > 1)
		{
			indexes.RemoveAt(indexes.Count - 1);
			ArmorController.Instance.SavePlayerPrefs();
			ArmorController.Instance.LoadPlayerPrefs();
			Initialize();
			if(CurrentItem.price > 0)
			{
				CurrentItem.CurrentArmor = PlayerPrefs.GetFloat("armorHealth" + armorIndex + "_" + (indexes.Count - 1),items[indexes[indexes.Count - 1]].armor);
			}
			else 
			{
				// Free items (price 0) hold no durability.
				CurrentItem.CurrentArmor = 0;        
			}
		}
	}

	public void Initialize()
	{
		for (int i = 0; i < items.Length; i++) 
		{
			if(items[i].go != null)
			{
				items[i].go.SetActive(i == Index);
			}
		}
		CurrentItem.CurrentArmor = PlayerPrefs.GetFloat("armorHealth" + armorIndex + "_" + (indexes.Count - 1),CurrentItem.armor);
	}


}
