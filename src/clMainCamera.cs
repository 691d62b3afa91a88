/*
 * Runs the orthographic main camera. Awake sets the frame rate, allocates a full-screen RGB24
 * texture and passes the object named MainCamera to a clGenericHolder stored in
 * clGameRefs.pMainCamera. Start picks an orthographic size from the aspect ratio and derives the
 * view size and aperture from it, using the Camera and Transform that Awake cached. Each unpaused
 * frame, Update runs the mode set by mSetCtrlToMove or mSetCtrlToIdle, and Move scrolls the camera
 * upward. RequestGrabScreen only sets a flag, and the next OnPostRender consumes it by copying the
 * rendered screen into sharePictureGrab.
 */
using UnityEngine;

public class clMainCamera : MonoBehaviour
{
    private enum enPrgCtrl { Null, Idle, Move }

    public struct stViewSize
    {
        public float pWidth;
        public float pHeight;

        public void mSetCurrent(float aOrthographicSize, float aAspectRatio)
        {
            // Orthographic size is half the vertical extent in world units, so the height doubles
            // it and the width follows from the width/height aspect. For example, size 5 at aspect
            // 0.5625 gives a 10 by 5.625 view.
            pHeight = 2 * aOrthographicSize;
            pWidth = pHeight * aAspectRatio;
        }
    }

    public struct stAperture
    {
        public float pFront;
        public float pBack;
        public float pTop;
        public float pBottom;
    }
    
    private enPrgCtrl pPrgCtrl;
    private bool pEnabled;

    private readonly Vector3 cDEFAULT_POS = new Vector3(0, 0, -10);
    private readonly Vector3 cDEFAULT_ROT = new Vector3(0, 0, 0);

    private Transform pTransform;
    private float pScaleHeight;
    [HideInInspector] public Camera pCamera;
    [HideInInspector] public stViewSize pViewSize;
    [HideInInspector] public stAperture pAperture;
    [HideInInspector] public float pAR;

    /************** Example of simple screen grabbing part one ***************/                        
    public Texture2D sharePictureGrab;	 	// texture to hold the screen grab
    private bool pGrabScreen;			// flag to specify that the screen should be grabbed
    [HideInInspector] public int pTextureGrabRect;
    /******************************** END ************************************/

    private void mMove()
    {
        // Climbs 2 world units per second regardless of frame rate, which is about 0.033 units per
        // frame at 60 fps.
        float vSpeed = 2f * Time.deltaTime;
        pTransform.position = new Vector3(pTransform.position.x, pTransform.position.y + vSpeed, pTransform.position.z);
    }

    public void mReset()
    {
        pTransform.position = cDEFAULT_POS;
        pTransform.rotation = Quaternion.identity;
    }

    public void mSetCtrlToMove()
    {
        pPrgCtrl = enPrgCtrl.Move;
    }

    public void mSetCtrlToIdle()
    {
        pPrgCtrl = enPrgCtrl.Idle;
    }

    private void Awake()
    {
        // Set the target framerate to 60 so that the game will run smooth.
        Application.targetFrameRate = clGameDefs.cTARGET_FRAME_RATE;

        // Determine the size of the screen grab texture based on the display resolution
        pTextureGrabRect = 256;
        // The value is 128 when either screen dimension is under 512, otherwise 256; the texture
        // below is sized to the whole screen rather than to this value.
        if ((Screen.width < 512) || (Screen.height < 512))
        {
            pTextureGrabRect = 128;
        }
        // Create a texture the size of the screen, RGB24 format
        sharePictureGrab = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        if (!sharePictureGrab)
            Debug.Log("ERROR: Unable to initialize texture for screen grabbing!");

        pGrabScreen = false;
        
        pTransform = transform;
        pCamera = GetComponent<Camera>();

        GameObject vMainCamera = GameObject.Find("MainCamera");
        clGameRefs.pMainCamera = new clGenericHolder<clMainCamera>();
        clGameRefs.pMainCamera.mAssign(ref vMainCamera);
    }

    public void RequestGrabScreen()
    {
        pGrabScreen = true;
    }

    private void OnPostRender()
    {
        if (pGrabScreen)
        {
            // Cleared before reading, so one request produces exactly one grab.
            pGrabScreen = false;

            int vX_Center = Screen.width/2;
            int vY_Center = Screen.height/2;

            // Run in OnPostRender, so the camera's frame has finished rendering when ReadPixels
            // copies it; Apply then uploads the copied pixels so the texture can be drawn.
            sharePictureGrab.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0, false);
            sharePictureGrab.Apply();            
        }
    }

    private void Start()
    {
        // The checks run in order and a later match overwrites an earlier one, so the last
        // satisfied threshold wins. Aspect 0.61 ends at 5.33, 0.625 at 5.12, and 0.64 at 5.33
        // because it misses the 0.62–0.63 band. Below 0.56 the size set on the component is kept.
        if (pCamera.aspect >= 0.56f)
            pCamera.orthographicSize = 5.68f;
        if (pCamera.aspect >= 0.58f)
            pCamera.orthographicSize = 5.4f;
        if (pCamera.aspect >= 0.60f)
            pCamera.orthographicSize = 5.33f;
        if ((pCamera.aspect >= 0.62f) && (pCamera.aspect <= 0.63f))
            pCamera.orthographicSize = 5.12f;
        if (pCamera.aspect >= 0.66f)
            pCamera.orthographicSize = 4.8f;

        pViewSize.mSetCurrent(pCamera.orthographicSize, pCamera.aspect);

        // Front and back hold the full view width and top and bottom the full view height; readers
        // such as clPlayer and clPointsManager halve or scale these themselves.
        pAperture.pBack = pViewSize.pWidth;
        pAperture.pFront = pViewSize.pWidth;
        pAperture.pTop = pViewSize.pHeight;
        pAperture.pBottom = pViewSize.pHeight;

        pTransform.position = cDEFAULT_POS;
        pPrgCtrl = enPrgCtrl.Idle;
        pEnabled = true;
    }

    private void Update()
    {
        // pEnabled first becomes true at the end of Start, so no movement happens before the view
        // metrics exist.
        if (pEnabled && !clGameData.pPaused)
        {
            switch (pPrgCtrl)
            {
                case enPrgCtrl.Move:
                    mMove();
                    break;
                case enPrgCtrl.Idle:
                    break;
            }
        }
    }
}
