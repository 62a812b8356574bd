/*
 * The player's armour set: helmet, left pad, right pad and shield (armorIndex 0-3). Each piece's
 * bought list is saved to PlayerPrefs as a comma-joined string under "armorIndexes" + armorIndex,
 * and loaded back on Start so what was bought in the menu is worn in the arena.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArmorController : MonoBehaviour
{
	private static ArmorController instance;

	public Armor[] armor;

	public static ArmorController Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<ArmorController>();
			return instance;
		}
	}

	void Start()
	{
		LoadPlayerPrefs();
		foreach (var piece in armor)
		{
			piece.Initialize();
		}
	}

	public void SavePlayerPrefs()
	{
		foreach (var piece in armor)
		{
			PlayerPrefs.SetString("armorIndexes" + piece.armorIndex, string.Join(",", piece.indexes.ConvertAll(i => i.ToString()).ToArray()));
		}
		PlayerPrefs.Save();
	}

	public void LoadPlayerPrefs()
	{
		foreach (var piece in armor)
		{
			var saved = PlayerPrefs.GetString("armorIndexes" + piece.armorIndex, "0");
			var indexes = new List<int>();
			foreach (var s in saved.Split(','))
			{
				indexes.Add(int.Parse(s));
			}
			piece.indexes = indexes;
		}
	}
}
