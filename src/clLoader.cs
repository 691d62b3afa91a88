/*
 * Runs the startup splash and loading sequence, one step per frame from Update. On mobile it first
 * waits in Login for mGameCenterAuthenticateCallback or a 5-second timeout. It then enters
 * Title/Load, where mLoad moves pLoadStep.pOuter through ten stages. These stages instantiate
 * manager prefabs, publish them on clGameRefs and show a 0–100 progress figure in pText. The last
 * stage switches to FadeOut, which starts clGameRefs.pGameManager, clears clGameRefs.pLoader and
 * destroys this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class clLoader : MonoBehaviour
{
	#region Internal

	/// <summary>
	/// Number of outer stages in mLoad; each finished stage adds 100 / 10 = 10 to the progress
	/// figure.
	/// </summary>
	private const int cLOAD_STEP_COUNT = 10;
	private const int cFONT_SIZE_DEFAULT = 60;

	private enum enPrgCtrl { Null, Login, Title, Logo }
	private enum enTitleCtrl { Null, FadeIn, Load, FadeOut }

	private enPrgCtrl pPrgCtrl;
	private enTitleCtrl pTitleCtrl;

	/// <summary>
	/// pOuter is the current mLoad stage (0 to 10); pInner counts frames spent polling inside a
	/// multi-frame stage and is reset to 0 when that stage ends.
	/// </summary>
	public struct stLoadStep
	{
		public int pInner;
		public int pOuter;
	}

	private stLoadStep pLoadStep;

	private float pLogoTime;
	private float pLoginTime;

	private int pAR;

	public GUITexture pSplashTitle;
	public GUIText pText;

	#endregion

	#region 載入

	/// <summary>
	/// An empty name spawns nothing. Because this reads clGameRefs.pPlayfield, it must run after
	/// mCreatePlayfield.
	/// </summary>
	private void mFireParticle(string aParticle)
	{
		if(aParticle.Length > 0) {
			string wParticle = clGameDefs.cPREFAB_PARTICLE_PATH + aParticle;
			GameObject wObject = Instantiate(Resources.Load(wParticle)) as GameObject;
			if(wObject != null) {
				wObject.name = aParticle;
				wObject.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(clGameDefs.cGAME_ELEMENT_PARTICLE);
				wObject.transform.position = new Vector3(0f, 0f, -50f);
			}
		}
	}

	private void mFireParticles()
	{
		mFireParticle(clGameDefs.cPARTICLE_PLAYER_EXPLODE);
	}

	/// <summary>
	/// Each mCreate* method gives the clone a fixed name and stores its component on clGameRefs;
	/// the prefab must exist under Resources, since the result is used without a null check.
	/// </summary>
	private void mCreateSoundManager()
	{
		string wPath = "Managers/SoundManager";
		GameObject wObject = Instantiate(Resources.Load(wPath)) as GameObject;
		wObject.name = "SoundManager";
		clGameRefs.pSoundManager = wObject.GetComponent<clSoundManager>();
	}

	private void mCreateProfileManager()
	{
		string wPath = "Managers/ProfileManager";
		GameObject wObject = Instantiate(Resources.Load(wPath)) as GameObject;
		wObject.name = "ProfileManager";
		clGameRefs.pProfileManager = wObject.GetComponent<clProfileManager>();
	}

	private void mCreateAdManager()
	{
		string wPath = "Managers/AdManager";
		GameObject wObject = Instantiate(Resources.Load(wPath)) as GameObject;
		wObject.name = "AdManager";
		clGameRefs.pAdManager = wObject.GetComponent<clAdManager>();
	}

	private void mCreateIAPManager()
	{
		string wPath = "Managers/IAPManager";
		GameObject wObject = Instantiate(Resources.Load(wPath)) as GameObject;
		wObject.name = "IAPManager";
		clGameRefs.pIAPManager = wObject.GetComponent<clIAPManager>();
	}

	private void mCreateAssetManager()
	{
		string wPath = "Managers/AssetManager";
		GameObject wObject = Instantiate(Resources.Load(wPath)) as GameObject;
		wObject.name = "AssetManager";
		clGameRefs.pAssetManager = wObject.GetComponent<clAssetManager>();
	}

	private void mCreatePatternManager()
	{
		string wPath = "Managers/PatternManager";
		GameObject wObject = Instantiate(Resources.Load(wPath)) as GameObject;
		wObject.name = "PatternManager";
		clGameRefs.pPatternManager = wObject.GetComponent<clPatternManager>();
	}

	private void mCreateGameManager()
	{
		string wPath = "Managers/GameManager";
		GameObject wObject = Instantiate(Resources.Load(wPath)) as GameObject;
		wObject.name = "GameManager";
		clGameRefs.pGameManager = wObject.GetComponent<clGameManager>();
	}

	private void mCreatePlayfield()
	{
		GameObject wObject = Instantiate(Resources.Load("Playfield")) as GameObject;
		wObject.name = "Playfield";
		clGameRefs.pPlayfield = wObject.GetComponent<clPlayfield>();
	}

	private void mCreateNewsManager()
	{
		string wPath = "Managers/NewsManager";
		GameObject wObject = Instantiate(Resources.Load(wPath)) as GameObject;
		wObject.name = "NewsManager";
		clGameRefs.pNewsManager = wObject.GetComponent<clNewsManager>();
	}

	/// <summary>
	/// Runs one stage per call and then refreshes the text. Stage order matters: audio needs the
	/// sound manager, particles need the playfield, caching needs the asset manager, and FadeOut
	/// calls mStart on the manager from stage 8.
	/// </summary>
	private void mLoad()
	{
		int wStep = 0;
		int wStepSigma = 0;
		switch(pLoadStep.pOuter) {
			case 0:     // Create and Initiate clSoundManager Instance
				mCreateSoundManager();
				pLoadStep.pOuter++;
				break;
			case 1:     // Preload Audio
				// Polled each frame until it returns true; at pInner 2 the extra is 2 * 10 / 3 = 6
				// over a base of 10, shown as 16.
				bool wIsDone = clGameRefs.pSoundManager.mLoadAudio();
				pLoadStep.pInner++;
				wStep = pLoadStep.pInner * cLOAD_STEP_COUNT / 3;
				if(wIsDone) {
					pLoadStep.pOuter++;
					pLoadStep.pInner = 0;
					wStep = 0;
				}
				break;
			case 2:     // Create Player Profile, Playfield and Particles
				mCreateProfileManager();
				mCreatePlayfield();
				mFireParticles();
				pLoadStep.pOuter++;
				break;
			case 3:     // Load User Data and Create News Manager
				clGameData.mInitiate();
				mCreateNewsManager();
				pLoadStep.pOuter++;
				break;
			case 4: // Create clAdManager and clIAPManager Instances
				mCreateAdManager();
				mCreateIAPManager();
				pLoadStep.pOuter++;
				break;
			case 5:     // Create and Initiate clAssetManager Instance
				mCreateAssetManager();
				pLoadStep.pOuter++;
				break;
			case 6:     // Preload Textures
				// Polled like stage 1, but the stage advances once mPerformCache returns false.
				bool wIsDone2 = clGameRefs.pAssetManager.mPerformCache();
				pLoadStep.pInner++;
				wStep = pLoadStep.pInner * cLOAD_STEP_COUNT / clAssetManager.cLOAD_ASSET_STEP_COUNT;
				if(!wIsDone2) {
					pLoadStep.pOuter++;
					pLoadStep.pInner = 0;
					wStep = 0;
				}
				break;
			case 7: // Create and Initiate clPatternManager Instance
				mCreatePatternManager();
				pLoadStep.pOuter += 1;
				break;
			case 8:     // Create and Initiate clGameManager Instance
				mCreateGameManager();
				pLoadStep.pOuter++;
				break;
			case 9:     // Reveal Main Menu
				pTitleCtrl = enTitleCtrl.FadeOut;
				pLoadStep.pOuter++;
				break;
		}
		// Integer math: pOuter 7 gives 70; when a polling stage ends wStep is zeroed, so the
		// figure jumps to the next multiple of 10.
		wStepSigma = pLoadStep.pOuter * 100 / cLOAD_STEP_COUNT;
		pText.text = (wStepSigma + wStep).ToString();
	}

	#endregion

	#region Ingreso

	/// <summary>
	/// After more than 5 seconds of accumulated frame time, loading starts even if no callback
	/// came.
	/// </summary>
	private void mLogin()
	{
		pLoginTime += Time.deltaTime;
		if(pLoginTime > 5.0f) {
			pText.enabled = true;
			pTitleCtrl = enTitleCtrl.Load;
			pPrgCtrl = enPrgCtrl.Title;
		}
	}

	#endregion

	#region Título

	/// <summary>
	/// FadeIn starts loading once clScreenFader.mFade returns false. FadeOut waits for its fade,
	/// then hides the splash and hands control to the game manager. It then resets both states
	/// before destroying itself.
	/// </summary>
	private void mTitle()
	{
		switch(pTitleCtrl) {
			case enTitleCtrl.FadeIn:
				bool wStatus = clScreenFader.mFade(-10, Color.black, 1.0f, 0.0f, 0.5f, true);
				if(!wStatus) {
					pTitleCtrl = enTitleCtrl.Load;
				}
				if(!pSplashTitle.enabled) {
					pSplashTitle.enabled = true;
					pText.enabled = true;
				}
				break;
			case enTitleCtrl.Load:
				mLoad();
				break;
			case enTitleCtrl.FadeOut:
				bool wFading = clScreenFader.mFade(-10, Color.black, 0f, 1f, 0.5f, false);
				if(!wFading) {
					pText.enabled = false;
					pSplashTitle.enabled = false;
					clGameRefs.pGameManager.mStart();
                    clGameRefs.pLoader = null;
                    pTitleCtrl = enTitleCtrl.Null;
					pPrgCtrl = enPrgCtrl.Null;
					Destroy(gameObject);
				}
				break;
		}
	}

	#endregion

	#region Delegates

	/// <summary>
	/// Acts only while still in Login, so a callback after the timeout, or a repeated one, changes
	/// nothing.
	/// </summary>
	public void mGameCenterAuthenticateCallback()
	{
		if(pPrgCtrl == enPrgCtrl.Login) {
			pText.enabled = true;
			pTitleCtrl = enTitleCtrl.Load;
			pPrgCtrl = enPrgCtrl.Title;
		}
	}

	#endregion

	#region Métodos Unity de Ciclo de Vida

	private void Awake()
	{
		clGameRefs.pLoader = GetComponent<clLoader>();
	}

	private void Start()
	{
		pSplashTitle.texture = Resources.Load("SplashScreens/Splash_iPhone6") as Texture2D;
		// Vertical scale is camera aspect over 0.5626374, e.g. 0.75 gives about 1.333.
		float wAR = Camera.main.aspect * 1f / 0.5626374f;
		pSplashTitle.transform.position = new Vector3(0.5f, 0.5f, 0);
		pSplashTitle.transform.localScale = new Vector3(1, wAR, 0);
		pSplashTitle.enabled = true;

		pText.transform.position = new Vector3(0.9f, 0.05f, 1);
		pText.transform.localScale = new Vector3(0.17f, 0.17f, 0);

		pLoadStep.pOuter = 0;
		pLoadStep.pInner = 0;

		if(clAuxFunctions.mIsMobile()) {
			clGameCenterWrapper.pInstance.mInitialize();
			pTitleCtrl = enTitleCtrl.Null;
			pPrgCtrl = enPrgCtrl.Login;
		} else {
			pText.enabled = true;
			pTitleCtrl = enTitleCtrl.Load;
			pPrgCtrl = enPrgCtrl.Title;
		}
	}

	private void Update()
	{
		switch(pPrgCtrl) {
			case enPrgCtrl.Login:
				mLogin();
				break;
			case enPrgCtrl.Title:
				mTitle();
				break;
		}
	}

	#endregion
}
