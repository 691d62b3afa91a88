/*
 * Deactivates its own GameObject when mHide is called, or once the main camera's y position passes
 * twice the view height, which is read once in Start and checked every frame.
 */
using UnityEngine;

//--------------------------------------------------------

public class clTutorial : MonoBehaviour
{
    private float pLimitY;
    public clTutorial()
    {
    }

    public void mHide()
    {
        this.gameObject.SetActive(false);
    }

    void Start ()
    {
        pLimitY = clGameRefs.pMainCamera.pScript.pViewSize.pHeight *2;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(clGameRefs.pMainCamera.pTransform.position.y > pLimitY)
        {
            this.gameObject.SetActive(false);
        }
    }
}
