using UnityEngine;

/// <summary>
/// Fades the alpha of the SpriteRenderer and/or TextMesh on its own object between transparent
/// and the alpha they had on Awake. FadeIn starts from transparent, FadeOut from the current
/// level; the state returns to STATE_IDLE when a fade ends.
/// </summary>
public class clMenuColorFader : MonoBehaviour
{
	public enum STATE
	{
		STATE_IDLE,
		STATE_FADE_IN,
		STATE_FADE_OUT
	}

	public STATE currentState = STATE.STATE_IDLE;
	public float pDuration = 0.3f;

	SpriteRenderer pSprite;
	TextMesh pText;
	float pSpriteAlpha;
	float pTextAlpha;
	float pLevel = 1f;
	float pFrom;
	float pTo;
	float pTime;

	void Awake()
	{
		pSprite = GetComponent<SpriteRenderer>();
		pText = GetComponent<TextMesh>();
		if (pSprite != null) pSpriteAlpha = pSprite.color.a;
		if (pText != null) pTextAlpha = pText.color.a;
	}

	public void FadeIn(bool aInstantaneous = false)
	{
		mFade(0f, 1f, aInstantaneous);
	}

	public void FadeOut(bool aInstantaneous = false)
	{
		mFade(pLevel, 0f, aInstantaneous);
	}

	public void SetFadedOut()
	{
		mFade(0f, 0f, true);
	}

	public bool IsIdle()
	{
		return currentState == STATE.STATE_IDLE;
	}

	void mFade(float aFrom, float aTo, bool aInstantaneous)
	{
		pFrom = aFrom;
		pTo = aTo;
		pTime = 0f;
		if (aInstantaneous) {
			mSetLevel(aTo);
			currentState = STATE.STATE_IDLE;
		} else {
			mSetLevel(aFrom);
			currentState = (aTo > 0f) ? STATE.STATE_FADE_IN : STATE.STATE_FADE_OUT;
		}
	}

	void mSetLevel(float aLevel)
	{
		pLevel = aLevel;
		if (pSprite != null) {
			Color wColor = pSprite.color;
			wColor.a = pSpriteAlpha * aLevel;
			pSprite.color = wColor;
		}
		if (pText != null) {
			Color wColor = pText.color;
			wColor.a = pTextAlpha * aLevel;
			pText.color = wColor;
		}
	}

	void Update()
	{
		if (currentState == STATE.STATE_IDLE) return;
		pTime += Time.deltaTime;
		float wT = pTime / pDuration;
		mSetLevel(Mathf.Lerp(pFrom, pTo, wT));
		if (wT >= 1f) {
			currentState = STATE.STATE_IDLE;
		}
	}
}
