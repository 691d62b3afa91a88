/*
 * Holds static references to the shared managers and objects so any script can reach them
 * directly. Holder fields wrap a spawned GameObject together with its script. The game manager
 * fills the scene manager, player, HUD and tutorial slots for each run and nulls them on reset.
 */
using UnityEngine;

public class clGameRefs {

    public static clGenericHolder<clMainCamera> pMainCamera;
    public static clGenericHolder<clMenuCamera> pMenuCamera;
	public static clGenericHolder<clMenuManager> pMenuManager;
	public static clLoader pLoader;
	public static clSoundManager pSoundManager;
	public static clProfileManager pProfileManager;
	public static clIAPManager pIAPManager;
	public static clAdManager pAdManager;
	public static clNewsManager pNewsManager;
	public static clPlayfield pPlayfield;
	public static clGameManager pGameManager;
	public static clAssetManager pAssetManager;
	public static clPatternManager pPatternManager;
    public static clColorPalette pColorPalette;
    public static clPathManager pPathManager;
    public static clPointsManager pPointsManager;
	public static clPathBox pPathBox;
	public static clGenericHolder<clSceneManager> pSceneManager;
	public static clGenericHolder<clPlayer> pPlayer;
	public static clGenericHolder<clHUD> pHUD;
	public static clGenericHolder<clTutorial> pTutorial;
}
