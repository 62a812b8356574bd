using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene of the start as the engine does; every test begins here, after a reset.</summary>
static class Play
{
	public static void Scene(int index)
	{
		Host.Reset();
		Scenes.Register();
		Application.LoadLevel(index);
		Host.Frame();
	}

	/// <summary>The arena in a mode whose tutorial was already seen.</summary>
	public static void Arena(int mode)
	{
		Host.Reset();
		PlayerPrefs.SetInt("GameMode", mode);
		PlayerPrefs.SetInt("Tutorialed_" + mode, 1);
		Scenes.Register();
		Application.LoadLevel(1);
		Host.Frame();
	}

	public static GameObject Go(string nameOrPath)
	{
		return Host.Find(nameOrPath);
	}

	public static T Get<T>(string nameOrPath)
	{
		return Host.Find(nameOrPath).GetComponent<T>();
	}
}
