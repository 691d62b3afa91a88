// The host's handle on the engine stand-in: what the Unity player does around the game's scripts
// (scene loading, prefab assets, resources, device settings, input, and the frame loop).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		static bool sLoading;

		// Destroys every scene object (no messages), clears registered resources, time, input and settings.
		public static void Reset()
		{
			Engine.mReset();
			Resources.mReset();
			Time.mReset();
			Input.mReset();
			Physics2D.mReset();
			sLoading = false;
			BuildingAssets = false;
			ResourcesRoot = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
			DataPath = "save";
			Platform = RuntimePlatform.Android;
			IsEditor = false;
			DeviceType = DeviceType.Handheld;
			ScreenWidth = 1080;
			ScreenHeight = 1920;
			Online = true;
			Application.targetFrameRate = -1;
			AndroidStandIn.Reset();
			AppodealAds.Unity.Api.AppodealStandIn.Reset();
			SocialStandIn.Reset();
			UnityEngine.Purchasing.StoreStandIn.Reset();
		}

		// True: new objects join the scene but Awake/OnEnable wait; set false: they run, in creation order.
		public static bool Loading
		{
			get { return sLoading; }
			set
			{
				if (sLoading == value) return;
				sLoading = value;
				if (!value) Engine.mFinishLoading();
			}
		}

		// True: new GameObjects (and clones) are prefab assets: no lifecycle, not in the scene.
		public static bool BuildingAssets { get; set; }

		public static void RegisterResource(string path, Object asset) { Resources.mRegister(path, asset); }

		public static string ResourcesRoot { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string DataPath { get; set; } = "save";
		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;
		public static bool IsEditor { get; set; } = false;
		public static DeviceType DeviceType { get; set; } = DeviceType.Handheld;
		public static int ScreenWidth { get; set; } = 1080;
		public static int ScreenHeight { get; set; } = 1920;
		public static bool Online { get; set; } = true;

		// Finger (or mouse button 0) down/up at a screen position; Input derives touch phases at each Step.
		public static void SetPointer(bool aDown, Vector2 aScreenPosition) { Input.mSetPointer(aDown, aScreenPosition); }

		// One frame of 1/60 s: time, input, triggers, Start, Update, coroutines, LateUpdate, OnPostRender, destroys.
		public static void Step() { Engine.mStep(); }

		public static IEnumerable<GameObject> SceneObjects
		{
			get
			{
				List<GameObject> l = new List<GameObject>();
				foreach (GameObject g in Engine.sObjects) if (!g.mDestroyed) l.Add(g);
				return l;
			}
		}

		// Exceptions thrown by game scripts inside engine messages/coroutines (logged and swallowed, as in Unity).
		public static IReadOnlyList<Exception> Exceptions { get { return Engine.sExceptions; } }
	}
}
