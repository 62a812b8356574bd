/*
 * Stand-ins for the outside code the scripts call (not the real packages): the standard assets'
 * cross-platform input and blur effect, the ad service GBNHZshow and the analytics service
 * LANRIDORFlurry. No ad network or analytics server is reached: each prints what it was asked.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis(string name)
		{
			return axes.TryGetValue(name, out var v) ? v : 0;
		}
	}

	/// <summary>The on-screen stick; the host sets its axes with Host.Stick.</summary>
	public class Joystick : MonoBehaviour { }
}

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour
	{
		public float blurSize = 3;
	}
}

/// <summary>The ad service: counts unscaled seconds since the last ad and prints each ad shown.</summary>
public class GBNHZshow : MonoBehaviour
{
	static GBNHZshow instance;
	public float timeFromLastAds;

	public static GBNHZshow Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<GBNHZshow>();
			return instance;
		}
	}

	void Update()
	{
		timeFromLastAds += Time.unscaledDeltaTime;
	}

	public void ShowNow()
	{
		Host.Print("Ad shown");
		timeFromLastAds = 0;
	}
}

/// <summary>The analytics service: prints each event.</summary>
public class LANRIDORFlurry
{
	public static LANRIDORFlurry Instance { get; } = new LANRIDORFlurry();

	public void pSetEventStr(string name)
	{
		Host.Print("Analytics: " + name);
	}

	public void pSetEventKeyVal(string name, string value)
	{
		Host.Print("Analytics: " + name + " " + value);
	}

	public void pEndTimedEvent(string name)
	{
		Host.Print("Analytics: end " + name);
	}
}
