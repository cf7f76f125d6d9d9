using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the scenes as the example builds them, from fresh PlayerPrefs.
static class Play
{
	static Play() => Scenes.Register();

	public static void Load(string scene, params (string key, object value)[] prefs)
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Engine.Quit = false;
		foreach (var (key, value) in prefs)
			if (value is int number)
				PlayerPrefs.SetInt(key, number);
			else
				PlayerPrefs.SetString(key, (string)value);
		Engine.Load(scene);
	}

	public static T Script<T>(string name) => GameObject.Find(name).GetComponent<T>();
	public static bool Shown(string name) => GameObject.Find(name) != null;

	public static void Key(KeyCode key)
	{
		Engine.Keys.Add(key);
		Engine.Frame();
		Engine.Keys.Clear();
	}

	// What the game prints meanwhile: links opened, ads, analytics.
	public static string Printed(Action act)
	{
		TextWriter console = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			act();
		}
		finally
		{
			Console.SetOut(console);
		}
		return printed.ToString();
	}
}
