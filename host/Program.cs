// The start: plays the Unity player on an Android phone. Builds the scene, runs frames of 1/60 s and reads
// one command a line from standard input (wait S, tap NAME, hold, release, swipe left|right, show, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program
{
	static readonly FieldInfo cINPUT_ENABLED = typeof(clMenuTouchComponent).GetField("pInputEnabled", BindingFlags.NonPublic | BindingFlags.Instance);

	public static int Main(string[] aArgs)
	{
		string wData = "save";
		bool wOnline = true;
		for (int i = 0; i < aArgs.Length; i++) {
			if (aArgs[i] == "--data" && i + 1 < aArgs.Length) wData = aArgs[++i];
			else if (aArgs[i] == "--offline") wOnline = false;
			else { Console.Error.WriteLine("usage: host [--data DIR] [--offline]"); return 2; }
		}
		// No proxy given: the web stays on this machine (nothing listens on port 9, so a download fails).
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy")))
			Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:9");
		Directory.CreateDirectory(wData);
		HostScene.Build(() => {
			EngineHost.DataPath = wData;
			EngineHost.Online = wOnline;
		});
		string wLine;
		while ((wLine = Console.In.ReadLine()) != null) {
			if (!Command(wLine)) break;
		}
		return 0;
	}

	// Runs one command and at least one frame after it; false on quit.
	public static bool Command(string aLine)
	{
		string[] wParts = aLine.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (wParts.Length == 0) return true;
		string wArg = wParts.Length > 1 ? wParts[1].Trim() : "";
		switch (wParts[0]) {
			case "quit":
				return false;
			case "wait":
				double wSeconds;
				if (!double.TryParse(wArg, NumberStyles.Float, CultureInfo.InvariantCulture, out wSeconds) || wSeconds < 0) {
					Console.WriteLine("error: wait needs seconds, got '" + wArg + "'");
					break;
				}
				Steps(Math.Max(1, (int)Math.Round(wSeconds * 60)));
				return true;
			case "tap":
				Vector2 wPoint;
				if (!ScreenPointOf(wArg, out wPoint)) {
					Console.WriteLine("error: no active object '" + wArg + "'");
					break;
				}
				EngineHost.SetPointer(true, wPoint);
				Steps(1);
				EngineHost.SetPointer(false, wPoint);
				Steps(1);	// the button posts as the finger lifts
				break;
			case "hold":
			case "release":
				EngineHost.SetPointer(wParts[0] == "hold", new Vector2(EngineHost.ScreenWidth / 2f, EngineHost.ScreenHeight / 2f));
				break;
			case "swipe":
				if (wArg != "left" && wArg != "right") {
					Console.WriteLine("error: swipe needs left or right, got '" + wArg + "'");
					break;
				}
				Vector2 wFrom = new Vector2(EngineHost.ScreenWidth / 2f, EngineHost.ScreenHeight / 2f);
				EngineHost.SetPointer(true, wFrom);
				Steps(1);
				Vector2 wTo = wFrom + new Vector2((wArg == "left" ? -1f : 1f) * EngineHost.ScreenWidth / 4f, 0f);
				EngineHost.SetPointer(true, wTo);
				Steps(1);
				EngineHost.SetPointer(false, wTo);
				break;
			case "show":
				Console.Write(Show());
				break;
			default:
				Console.WriteLine("error: unknown command '" + aLine.Trim() + "'");
				break;
		}
		Steps(1);
		return true;
	}

	static string sLoaderText;

	// Runs frames; prints the loader's percentage ("loader: N") whenever it changes.
	public static void Steps(int aCount)
	{
		for (int i = 0; i < aCount; i++) {
			EngineHost.Step();
			clLoader wLoader = clGameRefs.pLoader;
			string wText = wLoader != null && wLoader.pText.enabled ? wLoader.pText.text : null;
			if (!string.IsNullOrEmpty(wText) && wText != sLoaderText) Console.WriteLine("loader: " + wText);
			sLoaderText = wText;
		}
	}

	// Where the active object NAME is seen on screen (a clone's "(Clone)" ignored); the newest one wins.
	public static bool ScreenPointOf(string aName, out Vector2 aPoint)
	{
		aPoint = Vector2.zero;
		bool wFound = false;
		foreach (GameObject wObject in EngineHost.SceneObjects) {
			if (mName(wObject) != aName || !wObject.activeInHierarchy) continue;
			Vector2 wPoint;
			if (mScreenPoint(wObject, out wPoint)) {
				aPoint = wPoint;
				wFound = true;
			}
		}
		return wFound;
	}

	// The collider's centre (else the position) through the menu camera for buttons, the main camera otherwise.
	static bool mScreenPoint(GameObject aObject, out Vector2 aPoint)
	{
		aPoint = Vector2.zero;
		GameObject wCamera = GameObject.Find(aObject.GetComponent<clMenuTouchComponent>() != null ? "MenuCamera" : "MainCamera");
		if (wCamera == null) return false;
		Collider2D wCollider = aObject.GetComponent<Collider2D>();
		Vector3 wWorld = wCollider != null ? aObject.transform.TransformPoint(wCollider.offset) : aObject.transform.position;
		Vector3 wScreen = wCamera.GetComponent<Camera>().WorldToScreenPoint(wWorld);
		aPoint = new Vector2(wScreen.x, wScreen.y);
		return wScreen.x >= 0 && wScreen.y >= 0 && wScreen.x <= EngineHost.ScreenWidth && wScreen.y <= EngineHost.ScreenHeight;
	}

	static string mName(UnityEngine.Object aObject)
	{
		return aObject.name.EndsWith("(Clone)") ? aObject.name.Substring(0, aObject.name.Length - 7) : aObject.name;
	}

	// The player's view: active sub-menu and popups, texts, tappable buttons, the music that plays.
	public static string Show()
	{
		System.Text.StringBuilder wOut = new System.Text.StringBuilder();
		clMenuManager wMenu = clMenuManager.GetInstance();
		List<string> wPopups = new List<string>();
		if (wMenu != null && wMenu.pPopupManager != null) {
			foreach (Transform wChild in wMenu.pPopupManager.transform) {
				if (wChild.gameObject.activeInHierarchy) wPopups.Add(mName(wChild));
			}
		}
		wOut.Append("menu: ").Append(wMenu != null ? wMenu.activeSubMenuIndex.ToString() : "none");
		wOut.Append("  popups: ").Append(wPopups.Count > 0 ? string.Join(" ", wPopups) : "none").Append('\n');
		List<string> wButtons = new List<string>();
		string wMusic = "none";
		foreach (GameObject wObject in EngineHost.SceneObjects) {
			if (!wObject.activeInHierarchy) continue;
			foreach (AudioSource wSource in wObject.GetComponents<AudioSource>()) {
				if (wSource.isPlaying) wMusic = wSource.clip.name;
			}
			TextMesh wMesh = wObject.GetComponent<TextMesh>();
			if (wMesh != null) mText(wOut, wObject, wMesh.text);
			TMPro.TextMeshPro wPro = wObject.GetComponent<TMPro.TextMeshPro>();
			if (wPro != null && wPro.enabled) mText(wOut, wObject, wPro.text);
			GUIText wGui = wObject.GetComponent<GUIText>();
			if (wGui != null && wGui.enabled) mText(wOut, wObject, wGui.text);
			clMenuTouchComponent wTouch = wObject.GetComponent<clMenuTouchComponent>();
			Vector2 wPoint;
			if (wTouch != null && wTouch.enabled && (bool)cINPUT_ENABLED.GetValue(wTouch) && mScreenPoint(wObject, out wPoint)) wButtons.Add(mName(wObject));
		}
		wOut.Append("buttons: ").Append(string.Join(" ", wButtons)).Append('\n');
		wOut.Append("music: ").Append(wMusic).Append('\n');
		return wOut.ToString();
	}

	// One line per text ("name: text", line breaks shown as \n).
	static void mText(System.Text.StringBuilder aOut, GameObject aObject, string aText)
	{
		aOut.Append(mName(aObject)).Append(": ").Append((aText ?? "").Replace("\n", "\\n")).Append('\n');
	}
}
