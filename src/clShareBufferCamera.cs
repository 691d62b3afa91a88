using UnityEngine;

public class clShareBufferCamera : MonoBehaviour
{
	public int textureGrabRect;
	
	public Texture2D sharePictureGrab;	
	public Texture2D sharePictureWaterMark;
	
	public Camera cam;
	public bool grabFinished;
	
	private bool grabScreenRequestFlag;		// flag to specify that the screen should be grabbed
	private bool waterMarkRequestFlag;		// flag to specify if the water mark should be added to the image or not
	
	void Awake(){
		// A low depth makes this camera render before higher-depth cameras in the same frame.
		cam.depth = -2f;
		
		// An assigned texture is kept; one is only created when none is set.
		if(sharePictureGrab == false){
			// Determine the size of the screen grab texture based on the display resolution
			this.textureGrabRect = 256;
			if ((Screen.width < 512) || (Screen.height < 512))
			{
				this.textureGrabRect = 128;
			}
			// Create a texture the size of the screen, RGB24 format
			sharePictureGrab = new Texture2D(this.textureGrabRect * 2, this.textureGrabRect * 2, TextureFormat.RGB24, false);
	
			if (sharePictureGrab == false)
				Debug.Log("ERROR: Unable to initialize texture for screen grabbing!");
		}	
	}
	
	void OnPostRender()
	{
		if (grabScreenRequestFlag)
		{
			grabScreenRequestFlag = false;

			int vX_Center = Screen.width/2;
			int vY_Center = Screen.height/2;
			// Reads a square of side twice the grab rect around the screen centre, e.g. 512 by 512
			// at rect 256.
			sharePictureGrab.ReadPixels(new Rect(vX_Center - this.textureGrabRect, 
		                                     vY_Center - this.textureGrabRect,
		                                     this.textureGrabRect * 2,
		                                     this.textureGrabRect * 2),
			                        		0, 0, false);
			sharePictureGrab.Apply();
			
			// The watermark is applied to the grab in place, after the read is uploaded.
			if(waterMarkRequestFlag){
				waterMarkRequestFlag = false;
				mAddWatermark(sharePictureGrab, sharePictureWaterMark);
			}
			
			this.grabFinished = true;
		}
	}
	
	private Texture2D mAddWatermark(Texture2D background, Texture2D watermark)
    {
        int x = 0;
        // The watermark is laid over the top rows; the loop covers the full background width, so
        // the watermark must be at least as wide.
        int y = background.height - watermark.height;
        for (int i = x; i < background.width; i++)
        {
            for (int j = y; j < background.height; j++)
            {
                //Get the Color of your background(Texture2D)
                Color bgColor = background.GetPixel(i, j);
                //Get the Color of your watermark (Watermark is a second Texture2D)
                Color wmColor = watermark.GetPixel(i - x, j - y);
                //Merge the Colors (the Alpha Channel of your watermark determines how the Colors will be merged see http://en.wikipedia.org/wiki/Alpha_compositing)
                Color final_color = Color.Lerp(bgColor, wmColor, wmColor.a/1.0f);
                //Set the Color you´ve got to your background Texture.
                background.SetPixel(i, j, final_color);
            }
        }
        //Don´t forget to apply the changes to your background Texture.
        background.Apply();
        return background; //returns your modified Texture
    }
	
	// Public Methods:
	// ------------------------------------------------------------------	
	public void RequestScreenGrab(bool addWatermark){
		
		// Scales orthographic size to screen height, e.g. 1136 pixels gives 7 and 568 gives 3.5.
		float targetY = 7f * Screen.height;
		float val = targetY / 1136f;
		cam.orthographicSize = val;
		
        this.grabFinished = false;
		this.grabScreenRequestFlag = true;
		this.waterMarkRequestFlag = addWatermark;
	}
}
