// The example host: the engine's part of loading the game's scenes (Scenes.cs) and passing on the
// player's input. It starts with "Splash", runs frames of 1/60 s and reads one command a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Host
{
	const string Usage = "commands: wait SECONDS | call OBJECT METHOD | key KEYCODE | drive OBJECT | show";

	public static void Main()
	{
		Scenes.Register();
		Engine.Load("Splash");
		string line;
		while (!Engine.Quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			string rest = string.Join(' ', words.Skip(1));
			if (words[0] == "wait" && float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
				Engine.Run(seconds);
			else if (words[0] == "call" && words.Length > 2)
				Call(string.Join(' ', words[1..^1]), words[^1]);
			else if (words[0] == "key" && Enum.TryParse(rest, out KeyCode key))
			{
				Engine.Keys.Add(key);
				Engine.Frame();
				Engine.Keys.Clear();
			}
			else if (words[0] == "drive" && words.Length > 1)
				Console.WriteLine(Drive(rest));
			else if (words[0] == "show")
				Show();
			else
				Console.WriteLine(Usage);
		}
	}

	// As a button's click or an animation event, in the next frame.
	static void Call(string name, string method) => Engine.Frame(() =>
	{
		var obj = GameObject.Find(name);
		if (obj == null)
			Console.WriteLine("no active object " + name);
		else
			obj.transform.SendMessage(method);
	});

	// As the car controller does when the player drives there: the active vehicle over the object,
	// at its own height and heading; a held (kinematic) vehicle doesn't move.
	public static string Drive(string name)
	{
		var vehicle = GameObject.FindGameObjectWithTag("Player");
		var place = GameObject.Find(name);
		if (vehicle == null || place == null)
			return "no active vehicle, or no active object " + name;
		if (vehicle.GetComponent<Rigidbody>().isKinematic)
			return vehicle.name + " is held";
		Vector3 p = place.transform.position;
		vehicle.transform.position = new Vector3(p.x, vehicle.transform.position.y, p.z);
		return vehicle.name + " is over " + name;
	}

	static void Show()
	{
		Console.WriteLine($"scene {Engine.SceneName}; quality level {QualitySettings.GetQualityLevel()}; time scale {Time.timeScale}; volume {AudioListener.volume}");
		Console.WriteLine("PlayerPrefs: " + string.Join(", ", Engine.Prefs.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value)));
		foreach (var obj in Engine.Objects.Where(o => o.activeInHierarchy))
		{
			Transform t = obj.transform;
			string line = "  " + obj.name + " at " + t.position;
			if (t.eulerAngles.ToString() != Vector3.zero.ToString())
				line += " turned " + t.eulerAngles;
			if (t.localScale.ToString() != Vector3.one.ToString())
				line += " scale " + t.localScale;
			if (t.parent != null)
				line += " in " + t.parent.gameObject.name;
			if (obj.GetComponent<Text>() is Text text)
				line += " text \"" + text.text + "\"";
			if (obj.GetComponent<Image>() is Image image)
				line += $" fill {image.fillAmount:0.##} colour {image.color}";
			if (obj.GetComponent<Rigidbody>() is Rigidbody body)
				line += body.isKinematic ? " held (kinematic)" : " free";
			if (obj.GetComponent<BloomOptimized>() is BloomOptimized bloom)
				line += bloom.enabled ? " bloom on" : " bloom off";
			if (obj.GetComponent<Animation>()?.playing is string clip)
				line += " playing " + clip;
			Console.WriteLine(line);
		}
	}
}
