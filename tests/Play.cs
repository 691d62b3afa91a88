// Test helper: boots the game through the host's own scene and drives it with the host's commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: RemoveSaveFolders]

public static class Play
{
	public static readonly List<string> Folders = new List<string>();

	public static string NewData()
	{
		string wData = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(wData);
		Folders.Add(wData);
		return wData;
	}

	// Builds the startup scene with the save folder and connection, then runs aWait seconds (by then the
	// main menu stands).
	public static string Boot(string aData = null, bool aOnline = true, int aWait = 15)
	{
		string wData = aData ?? NewData();
		mRestoreStatics();
		HostScene.Build(() => {
			EngineHost.DataPath = wData;
			EngineHost.Online = aOnline;
		});
		Run("wait " + aWait);
		return wData;
	}

	// A player's second start on the same save folder: the first game over's gift is behind them.
	public static string Returning() { return Boot(Boot()); }

	public static void Run(params string[] aCommands)
	{
		foreach (string wCommand in aCommands) Program.Command(wCommand);
	}

	// A player start finds the game's static fields at their initial values: the first boot notes them,
	// later boots in the same process put them back (collections as fresh copies).
	static Dictionary<FieldInfo, object> sStatics;

	static void mRestoreStatics()
	{
		bool wFirst = sStatics == null;
		if (wFirst) sStatics = new Dictionary<FieldInfo, object>();
		foreach (Type wType in typeof(clLoader).Assembly.GetTypes()) {
			if (wType.ContainsGenericParameters) continue;
			foreach (FieldInfo wField in wType.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (wField.IsLiteral || wField.IsInitOnly) continue;
				if (wFirst) sStatics[wField] = mCopy(wField.GetValue(null));
				else wField.SetValue(null, mCopy(sStatics[wField]));
			}
		}
	}

	static object mCopy(object aValue)
	{
		if (aValue is Array) return ((Array)aValue).Clone();
		if (aValue is ICollection) return Activator.CreateInstance(aValue.GetType(), aValue);
		return aValue;
	}
}

// The save folders a test made are removed when it ends.
sealed class RemoveSaveFolders : BeforeAfterTestAttribute
{
	public override void After(MethodInfo aMethod)
	{
		foreach (string wData in Play.Folders) Directory.Delete(wData, true);
		Play.Folders.Clear();
	}
}

// No test reaches the web: downloads go to a closed port on this machine unless a test serves them itself.
static class LocalWeb
{
	public const string cCLOSED = "http://127.0.0.1:9";

	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void mInit() { Environment.SetEnvironmentVariable("HTTP_PROXY", cCLOSED); }
}
