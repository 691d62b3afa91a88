/*
 * Defines the record for loadable game elements and the shared constants other scripts read: app
 * metadata, screen and speed settings, element type codes, tag and layer names, resource paths and
 * prefab names, and music, sound and particle identifiers. The only code here is the stElementDef
 * constructor.
 */
using UnityEngine;

public class clGameDefs {
	#region STRUCTS
	/// <summary>
	/// One entry of a per-type definition table. pAssetPath is appended to that type's base path
	/// for Resources.Load, and pName becomes the instance's name, which clAssetManager also uses to
	/// match free pooled objects, so two definitions sharing a name would hand out each other's
	/// objects.
	/// </summary>
	public struct stElementDef {
		public int pID;
		public string pName;
		public string pAssetPath;
		public stElementDef(int aID, string aName, string aAssetPath) {
			this.pID = aID;
			this.pName = aName;
			this.pAssetPath = aAssetPath;
		}
		
	};
	#endregion STRUCTS

	#region CONSTANTS
	public const int cAPP_ID = 26;
	public const string cVERSION = "1.0.0";
	public const string cAPP_NAME = "Line Ride";
	/// <summary>
	/// Built at compile time from cVERSION, so changing the version updates this string.
	/// </summary>
	public const string cAPP_COPYRIGHT = "copyright (c) 2017 calvora (v" + cVERSION + ")";
    public const int  cSCREEN_VIRTUAL_WIDTH = 768;
    public const int cSCREEN_VIRTUAL_HEIGHT = 1024;
    public const float cASPECT_RATIO = 0.7496617f;
    public const int cTARGET_FRAME_RATE = 60;
	/// <summary>
	/// Speed that clGameData.mReset assigns to pGame.pSpeed on each reset.
	/// </summary>
	public const float cGAME_SPEED_DEFAULT = 2.0f;

	public const int cNUMBER_PRODUCTS = 25;

	// Web
	public const string cCALVORA_TWITTER_PAGE = "https://twitter.com/calvora";
	public const string cRATE_APP_URL_IOS = "https://itunes.apple.com/app/idYOUR_APP_ID";
	public const string cRATE_APP_URL_ADR = "market://details?id=com.calvora.lineride";

	// Elements and Tags
	public const int cGAME_ELEMENT_NULL = -1;
	/// <summary>
	/// Element codes. clAssetManager pools only platform, hazard, enemy, item and prop; any other
	/// code empties its cursor and makes mCreateAsset return null. The values are not contiguous,
	/// so they cannot index an array of types directly.
	/// </summary>
	public const int cGAME_ELEMENT_PLAYER = 0;
	public const int cGAME_ELEMENT_PLATFORM = 1;
	public const int cGAME_ELEMENT_ITEM = 2;
	public const int cGAME_ELEMENT_BARRIER = 3;
	public const int cGAME_ELEMENT_HAZARD = 4;
	public const int cGAME_ELEMENT_ENEMY = 5;
	public const int cGAME_ELEMENT_PROP = 6;
	public const int cGAME_ELEMENT_NODE = 7;
	public const int cGAME_ELEMENT_PROJECTILE = 100;
	public const int cGAME_ELEMENT_PARTICLE = 101;

	/// <summary>
	/// Must match tags defined in the Unity project; MainCamera is Unity's built-in camera tag.
	/// </summary>
	public const string cTAG_PLAYER = "Player";
	public const string cTAG_PLATFORM = "Platform";
	public const string cTAG_ITEM = "Item";
	public const string cTAG_BARRIER = "Barrier";
	public const string cTAG_HAZARD = "Hazard";
	public const string cTAG_ENEMY = "Enemy";
	public const string cTAG_PROP = "Prop";
	public const string cTAG_POINT = "Point";
	public const string cTAG_FINISHLINE = "FinishLine";
	public const string cTAG_PROJECTILE = "Projectile";
	public const string cTAG_CAMERA = "MainCamera";

	public const string cLAYERMASK_GROUND = "Ground";
	public const string cLAYERMASK_SOLID = "Solid";

	// Prefabs
	public const string cPREFAB_PLAYFIELD_PATH = "Playfield";
	public const string cPREFAB_PLAYFIELD_NAME = "Playfield";

	public const string cPREFAB_MENU_MAIN = "Menus/MenuMain";
	public const string cPREFAB_MENU_PAUSED = "Menus/MenuPaused";

	/// <summary>
	/// Prefixes end in a slash so a name from the list below can be appended directly.
	/// </summary>
	public const string cPREFAB_MANAGER_PATH = "Managers/";
	public const string cPREFAB_GAME_PATH = "Game/";
	public const string cPREFAB_GAME_PLAYERS_PATH = "Game/Players/";
	public const string cPREFAB_SHOP_PLAYERS_PATH = "Game/Shop/";
	public const string cPREFAB_THEMES_TOWER_PATH = "Menus/SubMenus/";

	public const string cPREFAB_MANAGER_PROFILE_NAME = "ProfileManager";
	public const string cPREFAB_MANAGER_ASSET_NAME = "AssetManager";
	public const string cPREFAB_MANAGER_PATTERN_NAME = "PatternManager";
	public const string cPREFAB_MANAGER_SCENE_NAME = "SceneManager";
	public const string cPREFAB_MANAGER_GAME_NAME = "GameManager";
	public const string cPREFAB_MANAGER_SOUND_NAME = "SoundManager";
	public const string cPREFAB_MANAGER_AD_NAME = "AdManager";
	public const string cPREFAB_MANAGER_IAP_NAME = "IAPManager";
	public const string cPREFAB_MANAGER_NEWS_NAME = "NewsManager";

	public const string cPREFAB_HUD_NAME = "HUD";	
	public const string cPREFAB_ENGINE_NAME = "Engine";
	public const string cPREFAB_PLAYER_NAME = "Player";
	public const string cPREFAB_DISPENSER_NAME = "Dispenser";
	public const string cPREFAB_TUTORIAL_NAME = "Tutorial";

	#region Calvora

	/// <summary>
	/// Each music index has a matching clip name constant below it.
	/// </summary>
	public const int cMUSIC_DEFAULT = 0;
	public const int cMUSIC_GAME = 1;
	public const string cMUSIC_NAME_DEFAULT = "00_Default";
	public const string cMUSIC_NAME_GAME = "01_Game";

	public const int cSOUND_CLICK_TAP = 0;
	public const int cSOUND_PLAYER_EXPLODE = 1;
	public const int cSOUND_TOKEN = 2;
	public const int cSOUND_UNLOCK_CHAR = 3;
	public const int cSOUND_START = 4;

	/// <summary>
	/// Prefix ending in PAR_ so a particle name below is appended to give the full path, for
	/// example Particles/PAR_SpeedTrack.
	/// </summary>
	public const string cPREFAB_PARTICLE_PATH = "Particles/PAR_";
	public const string cPARTICLE_NULL = "";
	public const string cPARTICLE_PLAYER_EXPLODE = "PlayerExplode";
	public const string cPARTICLE_SPEED_TRACK = "SpeedTrack";
	public const string cPARTICLE_MENU_REWARD_COLLECT = "MenuRewardCollect";

	#endregion Calvora

	#endregion Constants
}
