// Drives the game as a player would: host/'s scenes, its commands, a fresh save file each test.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	readonly TextWriter stdout = Console.Out;
	readonly StringWriter log = new StringWriter();
	bool launched;
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

	protected Play()
	{
		Console.SetOut(log);
	}

	// Starts the game (again, as a new launch keeps the save file) and returns what it printed.
	protected string Launch(params string[] commands)
	{
		if (launched) PlayerPrefs.Save();
		launched = true;
		Host.Start(prefs);
		return Run(commands);
	}

	// Runs the commands and returns what the game printed meanwhile.
	protected string Run(params string[] commands)
	{
		int from = log.GetStringBuilder().Length;
		foreach (string c in commands) Host.Do(c);
		return log.ToString().Substring(from);
	}

	protected static string Screen { get { return Host.Show(); } }

	public void Dispose()
	{
		Console.SetOut(stdout);
		File.Delete(prefs);
	}
}
