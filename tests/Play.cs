using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a level as the start does, with the engine's state of an earlier test cleared.
static class Play
{
	public static Player Start(string level)
	{
		Engine.Clear();
		Application.isQuitting = false;
		Input.touches = new Touch[0];
		Array.Clear(Input.mouseButtons);
		Screen.width = 960;
		Screen.height = 640;
		return new Player(level);
	}

	// Runs the commands and returns what was printed.
	public static string Run(this Player player, params string[] lines)
	{
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			foreach (string line in lines) player.Do(line);
		}
		finally
		{
			Console.SetOut(old);
		}
		return log.ToString();
	}

	public static T Get<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}
}
