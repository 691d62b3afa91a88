/*
 * Shows the run's score and token count as text meshes, slides both panels in from above when it
 * starts and back out on mHide, and spins the token sprite after each token change. Start sets the
 * x layout from the camera aspect and seeds the values. mUpdateValues, called by the game manager
 * after score and token events, rewrites only the text that changed.
 */
using UnityEngine;

public class clHUD : MonoBehaviour {
	
	[System.Serializable]
	public class clEntry {
		public Transform pTransform;
		public TMPro.TextMeshPro pValue;
		public MeshRenderer pRenderer;
		public TMPro.TextMeshPro pTextMesh;
		[HideInInspector] public int pNumber;
	}

	private enum enPrgCtrl {
		Null,
		In,
		Idle,
		Out
	}

	/// <summary>
	/// Token sprite rotation: angle in degrees and speed in degrees per second.
	/// </summary>
	private struct stSpinner {
		public float pAngle;
		public float pSpeed;
	}
	
	/// <summary>
	/// Panel y when hidden above the view (5.8) and when shown (4.45); both slides interpolate
	/// between them.
	/// </summary>
	private const float pPosYOff = 5.8f;
	private const float pPosYIn = 4.45f;
	
	private enPrgCtrl pPrgCtrl;
	private Transform pTransform;
    private stSpinner pSpinner;
	
	public clEntry pScore;
	public clEntry pTokens;
    public Transform pSprToken;
	
	private float pTime;
	
	public void mEnabled(bool aEnabled) {
	}

	public void mUpdateValues() {
		if (pScore.pNumber != clGameData.pProperties.pScore) {
			pScore.pNumber = clGameData.pProperties.pScore;
			pScore.pValue.text = pScore.pNumber.ToString();
		}
        // The shown token count is the profile's saved tokens plus this run's tokens.
        int __tokens = clGameRefs.pProfileManager.mGetShopTokens() + clGameData.pProperties.pTokens;
		if (pTokens.pNumber != __tokens) {
			// Each change adds 450 deg/s of spin, capped at 1440; two quick pickups give 900.
			pSpinner.pSpeed += 450.0f;
			if (pSpinner.pSpeed > 1440.0f) pSpinner.pSpeed = 1440.0f;
			pTokens.pNumber = __tokens;
			pTokens.pValue.text = pTokens.pNumber.ToString();
		}
	}

	public void mHide() {
		pPrgCtrl = enPrgCtrl.Out;
	}
	
	void Awake() {
		pTransform = transform;
	}
	
	// Use this for initialization
	void Start() {
		float __aspect = clGameRefs.pMainCamera.pScript.pCamera.aspect;
		// Aspect is width over height, and only the listed bands move the panels, so any other
		// aspect keeps the prefab x. Example: 9:16 gives 0.5625, which falls in the last band and
		// puts score at -2.56 and tokens at 2.4.
		if (__aspect >= 0.75f) {
			pScore.pTransform.position = new Vector3(-3.45f, pScore.pTransform.position.y, pScore.pTransform.position.z);
			pTokens.pTransform.position = new Vector3(3.3f, pTokens.pTransform.position.y, pTokens.pTransform.position.z);
		} 
        else if (__aspect >= 0.66f && __aspect <= 0.67f) {
			pScore.pTransform.position = new Vector3(-3.0f, pScore.pTransform.position.y, pScore.pTransform.position.z);
			pTokens.pTransform.position = new Vector3(2.85f, pTokens.pTransform.position.y, pTokens.pTransform.position.z);
		} 
        else if (__aspect >= 0.62f && __aspect <= 0.63f) {
			pScore.pTransform.position = new Vector3(-2.8f, pScore.pTransform.position.y, pScore.pTransform.position.z);
			pTokens.pTransform.position = new Vector3(2.7f, pTokens.pTransform.position.y, pTokens.pTransform.position.z);
		} 
        else if (__aspect >= 0.6f && __aspect <= 0.61f) {
			pScore.pTransform.position = new Vector3(-2.72f, pScore.pTransform.position.y, pScore.pTransform.position.z);
			pTokens.pTransform.position = new Vector3(2.55f, pTokens.pTransform.position.y, pTokens.pTransform.position.z);
		} 
        else if (__aspect >= 0.58f && __aspect <= 0.59f) {
			pScore.pTransform.position = new Vector3(-2.64f, pScore.pTransform.position.y, pScore.pTransform.position.z);
			pTokens.pTransform.position = new Vector3(2.5f, pTokens.pTransform.position.y, pTokens.pTransform.position.z);
		} 
        else if (__aspect >= 0.56f && __aspect <= 0.57f) {
			pScore.pTransform.position = new Vector3(-2.56f, pScore.pTransform.position.y, pScore.pTransform.position.z);
			pTokens.pTransform.position = new Vector3(2.4f, pTokens.pTransform.position.y, pTokens.pTransform.position.z);
		}
		// Score starts at 0 and tokens at the saved total, then the slide-in begins.
		pScore.pNumber = 0;
		pScore.pValue.text = pScore.pNumber.ToString();
		pTokens.pNumber = clGameRefs.pProfileManager.mGetShopTokens();
		pTokens.pValue.text = pTokens.pNumber.ToString();
		pPrgCtrl = enPrgCtrl.In;
	}
	
	private void mMoveIn() {
		pTime += Time.deltaTime;
		// The slide lasts 0.25 s and Mathf.SmoothStep clamps the factor; at 0.125 s T is 0.5, so y
		// is 5.125, the midpoint.
		float __T = pTime / 0.25f;
		float __y = Mathf.SmoothStep(pPosYOff, pPosYIn, __T);
		pScore.pTransform.position = new Vector3(pScore.pTransform.position.x, __y, pScore.pTransform.position.z);
		pTokens.pTransform.position = new Vector3(pTokens.pTransform.position.x, __y, pTokens.pTransform.position.z);
		if (__T >= 1.0f) {
			pTime = 0.0f;
			pPrgCtrl = enPrgCtrl.Idle;
		}
	}

	private void mSpinner() {
		if (pSpinner.pSpeed > 0.0f) {
			float __delta = pSpinner.pSpeed * Time.deltaTime;
			pSpinner.pAngle += __delta;
			pSprToken.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, pSpinner.pAngle));
			// Speed falls by 125 deg/s each second, so spin from the 1440 cap stops after about
			// 11.5 s.
			pSpinner.pSpeed -= 125.0f * Time.deltaTime;
			if (pSpinner.pSpeed < 0.0f) pSpinner.pSpeed = 0.0f;
		}
	}
	
	private void mMoveOut() {
		pTime += Time.deltaTime;
		float __T = pTime / 0.25f;
		float __y = Mathf.SmoothStep(pPosYIn, pPosYOff, __T);
		pScore.pTransform.position = new Vector3(pScore.pTransform.position.x, __y, pScore.pTransform.position.z);
		pTokens.pTransform.position = new Vector3(pTokens.pTransform.position.x, __y, pTokens.pTransform.position.z);
		if (__T >= 1.0f) {
			pTime = 0.0f;
			// Ends in Idle like mMoveIn, so the panels stay at the hidden height.
			pPrgCtrl = enPrgCtrl.Idle;
		}
	}
	
	// Update is called once per frame
	void Update() {
		switch (pPrgCtrl) {
			case enPrgCtrl.In:
				mMoveIn();
				break;
			case enPrgCtrl.Out:
				mMoveOut();
				break;
		}
		// The spinner updates every frame whatever the slide state.
		mSpinner();
	}
}
