/*
 * Holds one armor piece's data. Setting CurrentArmor to zero or less makes the parent Armor drop
 * the piece; any other value is saved under the parent's durability key. Armor.Awake assigns
 * parent.
 */
using UnityEngine;

[System.Serializable]
public class Item
{
	public GameObject go;
	public int armor;
	[SerializeField]
	private float currentArmor;
	public float absorbtion;
	public int price;
	public Armor parent;

	public float CurrentArmor
	{
		get{return currentArmor;}
		set
		{
			currentArmor = value;
			if(value <= 0)
			{
				parent.DestroyItem();
			}
			else
			{
				PlayerPrefs.SetFloat("armorHealth" + parent.armorIndex + "_" + (parent.indexes.Count - 1),currentArmor);
			}
		}
	}
}
