/*
 * Holds game-wide state in static fields that any script can read without an instance. mReset
 * rebuilds the score, game and player records with the default speed, the player ID taken from the
 * profile manager's shop index and movement off. mInitiate sets the language index to English.
 */
using UnityEngine;

public class clGameData {
    public enum enGameMode { Null, Tutorial, Normal};

    /// <summary>
    /// Separate from pGame.pPaused. mReset clears both, the latter by replacing pGame.
    /// </summary>
    public static bool pPaused = false;

	public struct stGame {
		public clGameData.enGameMode pMode;
		public bool pRunning;
        public bool pActive;
        public bool pRated;
		public bool pPaused;
		public float pSpeed;
	};

	public struct stLocalization {
		public string pCountry;
		public string pLanguage;
		public int pLanguageIdx;
	};

	public struct stPlayer {
		public int pID;
        public bool pMove;
        public Vector3 pPosition;
	};

	public struct stProperties {
		public int pScore;
		public int pTokens;
    };
    /// <summary>
    /// mReset leaves this and pLocalization unchanged, so they carry over from one game to the
    /// next.
    /// </summary>
    public static int pPatternIdx = 0;
	public static stProperties pProperties = new stProperties();
	public static stGame pGame = new stGame();
	public static stPlayer pPlayer = new stPlayer();
	public static stLocalization pLocalization = new stLocalization();

	#region CONSTANTS
	public const string cLANGUAGE_CODE_ENGLISH = "en";
	public const string cLANGUAGE_CODE_PORTUGUES = "pt";
	public const string cLANGUAGE_CODE_SPANISH = "es";
	public const string cLANGUAGE_CODE_FRENCH = "fr";
	public const string cLANGUAGE_CODE_CHINESE = "zh";

	/// <summary>
	/// Six language indices against five code strings above; nothing in this file maps one set to
	/// the other.
	/// </summary>
	public const int cLANGUAGE_IDX_EN = 0;
	public const int cLANGUAGE_IDX_PT = 1;
	public const int cLANGUAGE_IDX_BR = 2;
	public const int cLANGUAGE_IDX_ES = 3;
	public const int cLANGUAGE_IDX_FR = 4;
	public const int cLANGUAGE_IDX_CN = 5;
	/// <summary>
	/// Static but not const, unlike its neighbours; it equals the highest index, cLANGUAGE_IDX_CN.
	/// </summary>
	public static int cLANGUAGE_LAST_IDX = 5;
	#endregion CONSTANTS

	#region FUNCTIONS
	public static void mReset() {
        clGameData.pPaused = false;
        clGameData.pProperties = new stProperties();
		clGameData.pGame = new stGame();
		clGameData.pGame.pSpeed = clGameDefs.cGAME_SPEED_DEFAULT;
		clGameData.pPlayer = new stPlayer();
		clGameData.pPlayer.pID = clGameRefs.pProfileManager.mGetShopIndex();
        clGameData.pPlayer.pMove = false;
    }

	public static void mInitiate() {
		clGameData.pLocalization.pLanguageIdx = clGameData.cLANGUAGE_IDX_EN;
	}
	#endregion FUNCTIONS
}
