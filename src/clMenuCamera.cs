/*
 * Caches the menu camera, passes the object named MenuCamera to a holder in
 * clGameRefs.pMenuCamera, and in Start computes the world-space view size from the orthographic
 * size and aspect.
 */
using UnityEngine;

public class clMenuCamera : MonoBehaviour
{
    public enum enAR { Square, Wide }

    public struct stViewSizeInfo
    {
        public float pWidth;
        public float pHeight;
    }

    private bool pEnabled;
    
    private Transform pTransform;
    [HideInInspector] public Camera pCamera;
    [HideInInspector] public stViewSizeInfo pViewSize;
    [HideInInspector] public enAR pAR;

    public void mSetViewSize()
    {
        // Height is twice the orthographic half-size and width is height times aspect, so size 5
        // at aspect 0.5625 gives 10 by 5.625.
        pViewSize.pHeight = 2 * pCamera.orthographicSize;
        pViewSize.pWidth = pViewSize.pHeight * pCamera.aspect;
    }

    private void Awake()
    {
        pTransform = transform;
        pCamera = GetComponent<Camera>();

        GameObject vMenuCamera = GameObject.Find("MenuCamera");
        clGameRefs.pMenuCamera = new clGenericHolder<clMenuCamera>();
        clGameRefs.pMenuCamera.mAssign(ref vMenuCamera);
    }

    private void Start()
    {
        float vScale = pCamera.aspect / clGameDefs.cASPECT_RATIO;
        vScale = (vScale - 1) * 2;

        mSetViewSize();
    }

    private void Update()
    {
    }
}
