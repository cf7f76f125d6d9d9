// Stand-ins for the Unity packages and services that the game's scripts use and that no registry
// serves: iTween (a small working replacement of ScaleTo), the car controller's settings (RCC), the
// minimap (bl_MiniMap), the bloom image effect, and the analytics and ad services, which print a
// line for each call. Nothing here sets "Purchasing": the remove-ads purchase stays unpaid.
using System;
using System.Collections;
using UnityEngine;

// Scales x and y to the given values and back over "time", linearly, for ever.
public class iTween : MonoBehaviour
{
	public enum EaseType { linear }
	public enum LoopType { pingPong }

	Vector3 from, to;
	float time, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.from = target.transform.localScale;
		tween.to = new Vector3(Convert.ToSingle(args["x"]), Convert.ToSingle(args["y"]), tween.from.z);
		tween.time = Convert.ToSingle(args["time"]);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float phase = elapsed / time % 2;
		transform.localScale = Vector3.Lerp(from, to, phase <= 1 ? phase : 2 - phase);
	}
}

public class RCC_Settings
{
	public static readonly RCC_Settings instance = new RCC_Settings();
	public bool useSteeringWheelForSteering;
}

public class bl_MiniMapItem : MonoBehaviour
{
	public static Transform Target;
}

public class GoogleAnalytics
{
	public static readonly GoogleAnalytics instance = new GoogleAnalytics();
	public void LogScreen(string title) => Console.WriteLine("Analytics: screen " + title);
}

public class AdsHandler
{
	public static readonly AdsHandler Instance = new AdsHandler();
	public void LoadAd() => Console.WriteLine("Ads: interstitial ad loaded and shown");
	public void ShowRewardedAd() => Console.WriteLine("Ads: rewarded ad shown");
}

namespace UnityStandardAssets.ImageEffects
{
	public class BloomOptimized : MonoBehaviour { }
}
