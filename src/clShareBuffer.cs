/*
 * Coordinates a share-image capture through a separate clShareBufferCamera. A caller sets up one
 * display pivot, for a score or a character, and then calls RequestGrabScreen. That turns the
 * share camera on, asks it for a grab and enters STATE_GRAB_WAIT. Update polls the camera's
 * grabFinished flag. When it is set, Update takes the grabbed texture and size, switches the
 * camera and pivots off, returns to idle and posts the requested notification through
 * clNotificationCenter. Awake sets the static instance, so the last awakened copy is the one
 * reachable.
 */
using UnityEngine;

public class clShareBuffer : MonoBehaviour
{
	public static clShareBuffer instance;
	
	public clShareBufferCamera shareCam;
	public bool canShareImage;
	public Texture2D shareImage;
	public int shareImageRect;
	
	public bool pivotWasSetup;
	
	public enum eShareState
	{
		STATE_IDLE,
		STATE_GRAB_WAIT
	}
	public eShareState currentState;
	
	public string notificationWhenDone;
	
	public GameObject[] sharePivots;
	public const int SHARE_PIVOT_SCORE_SHARE = 0;
	public const int SHARE_PIVOT_CHARACTER_SHARE = 1;
	
	public SpriteRenderer mainCamImage;
	public TextMesh txtScore;
	public TextMesh txtHighScore;
	
	public SpriteRenderer ball;
	
	// ------------------------------------------------------------------
	// Init
	// ------------------------------------------------------------------
	void Awake(){
		instance = this;
		
		canShareImage = false;
		pivotWasSetup = false;
		
		this.currentState = eShareState.STATE_IDLE;
		// The share camera stays off until a grab is requested and is switched off again once the
		// grab completes.
		this.shareCam.gameObject.SetActive(false);
		
		DisableAllSharePivots();
	}
	
	// ------------------------------------------------------------------
	// Public Methods:
	// ------------------------------------------------------------------
	public void RequestGrabScreen(bool addWatermark, string notification){
		// Only one grab can be pending; a second request while waiting is dropped along with its
		// notification.
		if(this.currentState != eShareState.STATE_IDLE){
			Debug.Log("Error: already trying to grab a screen!");
			return;
		}
		
		// A missing pivot only produces a warning, and the grab still proceeds.
		if(!pivotWasSetup){
			Debug.Log("WARNING: DID YOU FORGET TO SETUP THE PIVOT BEFORE THE GRAB?");
		}
		
		this.shareCam.gameObject.SetActive(true);
		
		// Cleared so that nothing reads the previous image as shareable while the new grab is
		// pending.
		this.canShareImage = false;
		
		this.shareCam.RequestScreenGrab(addWatermark);
		this.notificationWhenDone = notification;
		this.currentState = eShareState.STATE_GRAB_WAIT;
	}
	
	// ------------------------------------------------------------------
    // Start is called once you the instanec is enabled
    // ------------------------------------------------------------------
    void Start () {
	
	}
	
	// ------------------------------------------------------------------
    // Update is called once a frame
    // ------------------------------------------------------------------
    void Update () 
	{
		switch(this.currentState){
			case eShareState.STATE_IDLE:{
				break;
			}
			case eShareState.STATE_GRAB_WAIT:{
				// The camera sets grabFinished in its OnPostRender, so completion is noticed in
				// Update on a later frame.
				if(this.shareCam.grabFinished){
					// A null grab still completes the cycle, with canShareImage left false.
					if(this.shareCam.sharePictureGrab != null){
						this.shareImage = shareCam.sharePictureGrab;
						this.shareImageRect = shareCam.textureGrabRect;
						this.canShareImage = true;
					}
					else{
						this.canShareImage = false;
					}
					
					this.shareCam.gameObject.SetActive(false);
					
					DisableAllSharePivots();
					
					this.currentState = eShareState.STATE_IDLE;
					
					// An empty notification name skips posting.
					if(this.notificationWhenDone != string.Empty){
						clNotificationCenter.PostNotification(this, this.notificationWhenDone);
					}
				}
				break;
			}
		}
	}
	
	// ------------------------------------------------------------------
	// Private Methods:
	// ------------------------------------------------------------------
	private void DisableAllSharePivots(){
		this.pivotWasSetup = false;
		
		for (int i = 0; i < sharePivots.Length; i++)
		{
			sharePivots[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Activates only the pivot whose index matches; an out-of-range ID leaves every pivot off
	/// while pivotWasSetup is still set.
	/// </summary>
	private void EnableSharePivot(int pivotID){
		this.pivotWasSetup = true;
		
		for (int i = 0; i < sharePivots.Length; i++)
		{
			sharePivots[i].SetActive(i == pivotID);
		}
	}
	
	// ------------------------------------------------------------------
	// Display pivot setup:
	// ------------------------------------------------------------------
	public void SetupPivot_ScoreShare(int score, int highScore){
		
		// The sprite covers the full Screen.width by Screen.height rectangle, matching the
		// full-screen texture clMainCamera allocates in Awake, with a centred pivot at 100 pixels
		// per unit.
		Texture2D shareTexture = clGameRefs.pMainCamera.pScript.sharePictureGrab; 
        if (shareTexture != null)
        {
            Sprite ss = Sprite.Create(shareTexture,
                                      new Rect(0, 0, Screen.width, Screen.height),
                                      new Vector2(0.5f, 0.5f),
                                      100);
            if (ss != null)
            {
                mainCamImage.sprite = ss;
            }
        }

        txtScore.text = score.ToString();
        txtHighScore.text = highScore.ToString();
		
		EnableSharePivot(SHARE_PIVOT_SCORE_SHARE);
	}
	
	public void SetupPivot_CharacterShare(int charID){
		
		// The character sprite comes from the store atlas, indexed directly by charID.
		this.ball.sprite = clStoreAtlasContainer.instance.spritesArray[charID];
		 
		EnableSharePivot(SHARE_PIVOT_CHARACTER_SHARE);
	}
}
