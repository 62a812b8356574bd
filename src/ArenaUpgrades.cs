/*
 * The skill tree: points per tier (1-5) and stat (1-2), kept in PlayerPrefs under
 * "skill_" + tier + "_" + stat and read from there on every access, so a reset shows at once.
 * The bonuses callers read are looked up by the points spent on each stat.
 */
using UnityEngine;

public class ArenaUpgrades : MonoBehaviour
{
	static ArenaUpgrades instance;
	public static ArenaUpgrades Instance
	{
		get
		{
			if (instance == null)
			{
				// An ArenaUpgrades in the scene is reused, and one on a new object is made only
				// when none is found.
				instance = FindObjectOfType<ArenaUpgrades>();
				if (instance == null)
				{
					instance = new GameObject("ArenaUpgrades", typeof(ArenaUpgrades)).GetComponent<ArenaUpgrades>();
				}
			}

			return instance;
		}
	}

	/// <summary>
	/// Each table is indexed by points spent, with index 0 meaning no points. For example, two
	/// points in tier 3 stat 2 give movement[2] = 1.10.
	/// </summary>
	static readonly float[] health = { 0, 10, 20, 30 };
	static readonly float[] energy = { 0, 10, 20, 30 };
	static readonly float[] damage = { 0, 2, 3, 4 };
	static readonly float[] armor = { 0, 1, 2, 4 };
	static readonly float[] regen = { 0, 10, 20, 30 };
	static readonly float[] movement = { 1, 1.05f, 1.10f, 1.15f };
	static readonly int[] kills = { 0, 1, 2, 3 };
	static readonly int[] finish = { 0, 10, 20, 30 };
	/// <summary>
	/// Tier 5 allows only one point, so this table has two entries while the others have four.
	/// </summary>
	static readonly int[] attackspeed = { 1, 2 };

	public float tier1_health { get { return Value(health, 1, 1); } }
	public float tier1_energy { get { return Value(energy, 1, 2); } }
	public float tier2_damage { get { return Value(damage, 2, 1); } }
	public float tier2_armor { get { return Value(armor, 2, 2); } }
	public float tier3_regen { get { return Value(regen, 3, 1); } }
	public float tier3_movement { get { return Value(movement, 3, 2); } }
	public int tier4_kills { get { return Value(kills, 4, 1); } }
	public int tier4_finish { get { return Value(finish, 4, 2); } }
	public int tier5_attackspeed { get { return Value(attackspeed, 5, 1); } }

	T Value<T>(T[] values, int tier, int stat)
	{
		// Points are read fresh from PlayerPrefs on each call; Improve keeps the stored value
		// within Max and so within the table.
		return values[PointsIn(tier, stat)];
	}

	static string Key(int tier, int stat)
	{
		return "skill_" + tier + "_" + stat;
	}

	static int Max(int tier, int stat)
	{
		if (tier == 5)
			return stat == 1 ? 1 : 0;
		// Any tier or stat outside 1-5 and 1-2, and tier 5 stat 2, gets a cap of 0, which makes
		// Improve refuse it.
		return tier >= 1 && tier <= 4 && (stat == 1 || stat == 2) ? 3 : 0;
	}

	public int PointsIn()
	{
		int points = 0;
		for (int tier = 1; tier <= 5; tier++)
			points += PointsIn(tier);
		return points;
	}

	public int PointsIn(int tier)
	{
		return PointsIn(tier, 1) + PointsIn(tier, 2);
	}

	public int PointsIn(int tier, int stat)
	{
		return PlayerPrefs.GetInt(Key(tier, stat), 0);
	}

	public void Improve(int tier, int stat)
	{
		var shop = ShopManager.Instance;
		int points = PointsIn(tier, stat);
		// A point is spent only when the shop has one and this stat is still below its cap;
		// otherwise nothing changes.
		if (shop.sp > 0 && points < Max(tier, stat))
		{
			shop.sp--;
			PlayerPrefs.SetInt(Key(tier, stat), points + 1);
			shop.SavePlayerPrefs();
		}
	}
}
