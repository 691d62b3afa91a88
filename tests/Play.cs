// Test helper: boots the game through the host's own scene and drives it with the host's commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static string NewData()
	{
		string wData = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(wData);
		return wData;
	}

	// Builds the startup scene with the save folder and connection, then waits until the main menu stands.
	public static string Boot(string aData = null, bool aOnline = true)
	{
		string wData = aData ?? NewData();
		HostScene.Build(() => {
			EngineHost.DataPath = wData;
			EngineHost.Online = aOnline;
		});
		Run("wait 15");
		return wData;
	}

	public static void Run(params string[] aCommands)
	{
		foreach (string wCommand in aCommands) Program.Command(wCommand);
	}
}

// No test reaches the web: downloads go to a closed port on this machine unless a test serves them itself.
static class LocalWeb
{
	public const string cCLOSED = "http://127.0.0.1:9";

	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void mInit() { Environment.SetEnvironmentVariable("HTTP_PROXY", cCLOSED); }
}
