// The startup scene and the Resources prefabs of the Unity project, in their plainest form: one object per
// inspector field the scripts use, tags and 2D triggers where the code reacts, blank placeholders for art.
using System;
using Dreamteck.Splines;
using UnityEngine;

/// <summary>
/// Entry point Build plus public helpers that HostMenus reaches through a static import.
/// </summary>
public static class HostScene
{
	// Manager prefabs: Resources path and the script on the root.
	static readonly (string, Type)[] cMANAGERS = {
		("Managers/SoundManager", typeof(clSoundManager)),
		("Managers/ProfileManager", typeof(clProfileManager)),
		("Managers/NewsManager", typeof(clNewsManager)),
		("Managers/AdManager", typeof(clAdManager)),
		("Managers/AssetManager", typeof(clAssetManager)),
		("Managers/PatternManager", typeof(clPatternManager)),
		("Managers/GameManager", typeof(clGameManager)),
		("Managers/SceneManager", typeof(clSceneManager)),
		("Managers/IAPManager", typeof(clIAPManager)),
		("Tutorial", typeof(clTutorial)),
	};
	/// <summary>
	/// Each name is registered as "Particles/PAR_" + name.
	/// </summary>
	static readonly string[] cPARTICLES = { "PlayerExplode", "MenuRewardCollect" };
	/// <summary>
	/// The order matters: mPlayfield assigns folders by index, with 0 as Players and 8 as
	/// Particles.
	/// </summary>
	static readonly string[] cFOLDERS = { "Players", "Platforms", "Items", "Barriers", "Hazards", "Enemies", "Props", "Projectiles", "Particles" };

	/// <summary>
	/// 23 points spaced 2.5 apart make the initial path run from y 0 to y 55.
	/// </summary>
	const int cPATH_POINTS = 23;
	const int cPOINT_MARKERS = 8;
	/// <summary>
	/// 26 paths, named Path_00 to Path_25.
	/// </summary>
	const int cPATH_BOX = 26;
	/// <summary>
	/// 22 materials, named matColor_00 to matColor_21.
	/// </summary>
	const int cPALETTE = 22;

	// aSettings runs right after the reset, before any Awake (device settings, save folder, connection).
	public static void Build(Action aSettings)
	{
		EngineHost.Reset();
		// aSettings runs after Reset and before anything is created.
		if (aSettings != null) aSettings();

		// Asset phase: everything registered below is built while BuildingAssets is true.
		// ElementPrefabs.Register saves and restores the flag, so it is still true afterwards.
		EngineHost.BuildingAssets = true;
		foreach ((string wPath, Type wType) in cMANAGERS) {
			// The object is named after the segment after the last '/'. "Tutorial" has no slash,
			// so LastIndexOf gives -1 and the whole string is used.
			GameObject wObject = new GameObject(wPath.Substring(wPath.LastIndexOf('/') + 1));
			wObject.AddComponent(wType);
			EngineHost.RegisterResource(wPath, wObject);
		}
		foreach (string wName in clSoundManager.cMUSIC_NAMES) EngineHost.RegisterResource(clSoundManager.cMUSIC_PATH + wName, new AudioClip { name = wName });
		foreach (string wName in clSoundManager.cSOUND_NAMES) EngineHost.RegisterResource(clSoundManager.cSOUND_PATH + wName, new AudioClip { name = wName });
		foreach (string wName in cPARTICLES) {
			EngineHost.RegisterResource("Particles/PAR_" + wName, mParticle("PAR_" + wName));
		}
		EngineHost.RegisterResource("Playfield", mPlayfield());
		EngineHost.RegisterResource("HUD", mHUD());
		EngineHost.RegisterResource("Game/Players/Player", mPlayer());
		// Built but not registered. Only the mission system's feedbackPrefab field refers to it.
		GameObject wFeedback = mMissionFeedback();
		HostMenus.BuildAssets();
		ElementPrefabs.Register();
		EngineHost.BuildingAssets = false;

		// Scene phase: the objects created from here on form the startup scene.
		EngineHost.Loading = true;
		mCameras();
		mLoader();
		mPathManager();
		mPointsManager();
		mPathBox();
		// The "00" format pads the index, so 3 becomes matColor_03.
		mObj("ColorPalette", null).AddComponent<clColorPalette>().pMaterials = mArray(cPALETTE, i => new Material((Shader)null) { name = "matColor_" + i.ToString("00") });
		mShareBuffer();
		mObj("MissionSystem", null).AddComponent<clMissionSystem>().feedbackPrefab = wFeedback;
		// One placeholder sprite per store product.
		mObj("StoreAtlas", null).AddComponent<clStoreAtlasContainer>().spritesArray = mArray(clGameDefs.cNUMBER_PRODUCTS, i => mSprite());
		HostMenus.BuildScene();
		EngineHost.Loading = false;
	}

	// ---- helpers --------------------------------------------------------------------------------------

	public static GameObject mObj(string aName, Transform aParent, float aX = 0f, float aY = 0f, float aZ = 0f)
	{
		GameObject wObject = new GameObject(aName);
		// With a null parent the object stays at the root, and the local position below is also
		// its world position.
		if (aParent != null) wObject.transform.parent = aParent;
		wObject.transform.localPosition = new Vector3(aX, aY, aZ);
		return wObject;
	}

	public static T mAdd<T>(string aName, Transform aParent, float aX = 0f, float aY = 0f) where T : Component
	{
		return mObj(aName, aParent, aX, aY).AddComponent<T>();
	}

	/// <summary>
	/// aMake is called once per index, from 0 upward, and a count of 0 gives an empty array.
	/// </summary>
	public static T[] mArray<T>(int aCount, Func<int, T> aMake)
	{
		T[] wArray = new T[aCount];
		for (int i = 0; i < aCount; i++) wArray[i] = aMake(i);
		return wArray;
	}

	public static Sprite mSprite()
	{
		// A 4 × 4 texture at 100 pixels per unit, so each sprite is 0.04 units across with its
		// pivot at the centre.
		return Sprite.Create(new Texture2D(4, 4, TextureFormat.RGBA32, false), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f), 100f);
	}

	public static SpriteRenderer mSpriteRenderer(string aName, Transform aParent, float aX = 0f, float aY = 0f)
	{
		SpriteRenderer wRenderer = mAdd<SpriteRenderer>(aName, aParent, aX, aY);
		wRenderer.sprite = mSprite();
		return wRenderer;
	}

	public static TextMesh mText(string aName, Transform aParent, float aX = 0f, float aY = 0f, string aText = "")
	{
		TextMesh wText = mAdd<TextMesh>(aName, aParent, aX, aY);
		wText.text = aText;
		return wText;
	}

	public static BoxCollider2D mBox(GameObject aObject, float aWidth, float aHeight, bool aTrigger)
	{
		BoxCollider2D wBox = aObject.AddComponent<BoxCollider2D>();
		wBox.size = new Vector2(aWidth, aHeight);
		wBox.isTrigger = aTrigger;
		return wBox;
	}

	static SplineComputer mSpline(GameObject aObject, int aCount, Func<int, Vector3> aPoint)
	{
		SplineComputer wComputer = aObject.AddComponent<SplineComputer>();
		// The points are given in world space, so a parent's position does not shift them.
		wComputer.SetPoints(mArray(aCount, i => new SplinePoint(aPoint(i))), SplineComputer.Space.World);
		return wComputer;
	}

	// ---- prefabs ---------------------------------------------------------------------------------------

	static GameObject mParticle(string aName)
	{
		GameObject wObject = new GameObject(aName);
		ParticleSystem wSystem = wObject.AddComponent<ParticleSystem>();
		// Each system lasts 1 second with 1-second particles, and the auto-destruct data points
		// back at the same system.
		wSystem.duration = 1f;
		wSystem.startLifetime = 1f;
		clParticleData wData = new clParticleData();
		wData.particleSystem = wSystem;
		wData.autoDestruct = true;
		wObject.AddComponent<clAutoDestructParticleSystem>().particles = new clParticleData[] { wData };
		return wObject;
	}

	static GameObject mPlayfield()
	{
		GameObject wObject = new GameObject("Playfield");
		// The folders are created as Playfield's children, in cFOLDERS order.
		Transform[] wFolders = mArray(cFOLDERS.Length, i => mObj(cFOLDERS[i], wObject.transform).transform);
		clPlayfield.clTransform wFolder = new clPlayfield.clTransform();
		wFolder.pPlayers = wFolders[0];
		wFolder.pPlatforms = wFolders[1];
		wFolder.pItems = wFolders[2];
		wFolder.pBarriers = wFolders[3];
		wFolder.pHazards = wFolders[4];
		wFolder.pEnemies = wFolders[5];
		wFolder.pProps = wFolders[6];
		wFolder.pProjectiles = wFolders[7];
		wFolder.pParticles = wFolders[8];
		wObject.AddComponent<clPlayfield>().pFolder = wFolder;
		return wObject;
	}

	// HUD in the menu camera's view: score top left, tokens (with the spinning icon) top right.
	static GameObject mHUD()
	{
		GameObject wObject = new GameObject("HUD");
		clHUD wHUD = wObject.AddComponent<clHUD>();
		// Both entries sit at y 5.8, set in mHUDEntry. Score is at x -2.56, tokens at x 2.4, and
		// the token icon is 0.6 to the left of the tokens entry.
		wHUD.pScore = mHUDEntry("Score", wObject.transform, -2.56f);
		wHUD.pTokens = mHUDEntry("Tokens", wObject.transform, 2.4f);
		wHUD.pSprToken = mSpriteRenderer("TokenIcon", wHUD.pTokens.pTransform, -0.6f, 0f).transform;
		return wObject;
	}

	static clHUD.clEntry mHUDEntry(string aName, Transform aParent, float aX)
	{
		clHUD.clEntry wEntry = new clHUD.clEntry();
		wEntry.pTransform = mObj("HUD_" + aName, aParent, aX, 5.8f).transform;
		wEntry.pValue = mAdd<TMPro.TextMeshPro>("HUD_" + aName + "Value", wEntry.pTransform);
		return wEntry;
	}

	static GameObject mPlayer()
	{
		GameObject wObject = new GameObject("Player");
		// The "Player" tag and a 0.25-radius trigger are what the element triggers tagged Hazard,
		// Enemy, Item and Point meet.
		wObject.tag = "Player";
		clPlayer wPlayer = wObject.AddComponent<clPlayer>();
		wPlayer.pFollower = wObject.AddComponent<SplineFollower>();
		wPlayer.pRenderer = wObject.AddComponent<SpriteRenderer>();
		CircleCollider2D wCollider = wObject.AddComponent<CircleCollider2D>();
		wCollider.radius = 0.25f;
		wCollider.isTrigger = true;
		return wObject;
	}

	// Mission banner: a base plate and its text, each with a fader.
	static GameObject mMissionFeedback()
	{
		// The banner has no parent and is placed at y 3.5. It is used as a prefab even though it
		// is created during the asset phase.
		GameObject wObject = mObj("MissionFeedback", null, 0f, 3.5f);
		clMissionFeedback wFeedback = wObject.AddComponent<clMissionFeedback>();
		SpriteRenderer wBase = mSpriteRenderer("MissionBase", wObject.transform);
		wFeedback.baseFader = wBase.gameObject.AddComponent<clMenuColorFader>();
		wFeedback.text = mText("MissionText", wObject.transform);
		wFeedback.textFader = wFeedback.text.gameObject.AddComponent<clMenuColorFader>();
		return wObject;
	}

	// ---- scene -----------------------------------------------------------------------------------------

	static void mCameras()
	{
		GameObject wMain = mCamera("MainCamera").gameObject;
		// The "MainCamera" tag is what Camera.main looks up.
		wMain.tag = "MainCamera";
		wMain.AddComponent<clMainCamera>();
		Camera wMenu = mCamera("MenuCamera");
		// Depth 1 is above the main camera's default depth, so the menu camera renders after it.
		wMenu.depth = 1f;
		wMenu.gameObject.AddComponent<clMenuCamera>();
	}

	static Camera mCamera(string aName)
	{
		// At z -10 the camera faces objects at z 0. An orthographic size of 5.68 shows 11.36 units
		// of height.
		Camera wCamera = mObj(aName, null, 0f, 0f, -10f).AddComponent<Camera>();
		wCamera.orthographic = true;
		wCamera.orthographicSize = 5.68f;
		return wCamera;
	}

	static void mLoader()
	{
		GameObject wObject = mObj("Loader", null);
		clLoader wLoader = wObject.AddComponent<clLoader>();
		wLoader.pSplashTitle = mAdd<GUITexture>("LoaderSplash", wObject.transform);
		wLoader.pText = mAdd<GUIText>("LoaderText", wObject.transform);
	}

	// The race line: a straight vertical path until the first pattern rewrites it.
	static void mPathManager()
	{
		GameObject wObject = mObj("PathManager", null);
		clPathManager wManager = wObject.AddComponent<clPathManager>();
		// The path is a straight line up the y axis: point i is at y i × 2.5, from 0 to 55.
		wManager.pComputer = mSpline(wObject, cPATH_POINTS, i => new Vector3(0f, i * 2.5f, 0f));
		wManager.pSRender = wObject.AddComponent<SplineRenderer>();
		wManager.pSRender.computer = wManager.pComputer;
		wManager.pRenderer = wObject.AddComponent<MeshRenderer>();
		// The renderer exists for the field but starts disabled.
		wManager.pRenderer.enabled = false;
	}

	// Point markers parked below the view; the points manager places them along the path.
	static void mPointsManager()
	{
		GameObject wObject = mObj("PointsManager", null);
		clPointsManager wManager = wObject.AddComponent<clPointsManager>();
		wManager.pPoints = mArray(cPOINT_MARKERS, i => {
			// Parked at y -100 so the markers start out of view.
			GameObject wMarker = mObj("Point_" + i, wObject.transform, 0f, -100f);
			wMarker.tag = "Point";
			clPointsManager.stPoint wPoint;
			wPoint.pTransform = wMarker.transform;
			wPoint.pCollider = mBox(wMarker, 1.5f, 0.25f, true);
			// The marker and its clTriggerPoint share the same 1.5 × 0.25 trigger box.
			wMarker.AddComponent<clTriggerPoint>().pCollider = wPoint.pCollider;
			return wPoint;
		});
	}

	// Placeholder paths for the moving items and enemies: a small arch across the view.
	static void mPathBox()
	{
		GameObject wObject = mObj("PathBox", null);
		// Each of the 26 paths has 12 points from x -2.5 to 2.5 in steps of 5/11. Here y =
		// sin(jπ/11) is 0 at both ends and about 0.99 at j 5 and 6.
		wObject.AddComponent<clPathBox>().pComputer = mArray(cPATH_BOX, i =>
			mSpline(mObj("Path_" + i.ToString("00"), wObject.transform), 12, j => new Vector3(-2.5f + j * 5f / 11f, Mathf.Sin(j * Mathf.PI / 11f), 0f)));
	}

	// Off to the side: its own camera and the two share layouts (score, ball).
	static void mShareBuffer()
	{
		// At x 50 the share layout lies well outside the main cameras' views.
		GameObject wObject = mObj("ShareBuffer", null, 50f, 0f);
		GameObject wCameraObject = mObj("ShareCamera", wObject.transform, 0f, 0f, -10f);
		Camera wCamera = wCameraObject.AddComponent<Camera>();
		// Only orthographic mode is set; the size is left at its default.
		wCamera.orthographic = true;
		clShareBufferCamera wShareCamera = wCameraObject.AddComponent<clShareBufferCamera>();
		wShareCamera.cam = wCamera;
		GameObject wScore = mObj("SharePivotScore", wObject.transform);
		GameObject wBall = mObj("SharePivotBall", wObject.transform);
		clShareBuffer wBuffer = wObject.AddComponent<clShareBuffer>();
		wBuffer.shareCam = wShareCamera;
		// Index 0 is the score layout and index 1 is the ball layout. The fields below are placed
		// inside these two layouts in the same pairing.
		wBuffer.sharePivots = new GameObject[] { wScore, wBall };
		wBuffer.mainCamImage = mSpriteRenderer("ShareImage", wScore.transform);
		wBuffer.txtScore = mText("ShareScore", wScore.transform, 0f, -2f);
		wBuffer.txtHighScore = mText("ShareHighScore", wScore.transform, 0f, -3f);
		wBuffer.ball = mSpriteRenderer("ShareBall", wBall.transform);
	}
}
