/*
 * Runs a shadow overlay through fade-in, idle, fade-out and self-destruction, using a small state
 * machine that polls the clMenuColorFader state every frame. RequestfadeOut only sets a flag.
 * Update acts on that flag once the fade-in reaches idle, so a request made during the fade-in is
 * kept rather than lost.
 */
using UnityEngine;
using System;


public class clFadeShadow : MonoBehaviour {

	public const int STATE_FADE_IN		= 0;
	public const int STATE_IDLE			= 1;
	public const int STATE_FADE_OUT		= 2;
	public const int STATE_WAIT_DIE		= 3;

	
	public clMenuColorFader fader ;
	
	public int			currentState;
	bool		fadeOutWasRequested;
	
	void Start () {
		// Parents the shadow under the menu manager's object before the fade-in starts.
		gameObject.transform.parent = clMenuManager.GetInstance().gameObject.transform;
		currentState = STATE_FADE_IN;
		fader.FadeIn( false );	
	}
	
	void Update () {
		
		switch( currentState )
		{
		case STATE_FADE_IN:
			if( fader.currentState == clMenuColorFader.STATE.STATE_IDLE)
			{
				currentState = STATE_IDLE;
			}
			break;
		case STATE_IDLE:
			if( fadeOutWasRequested )
			{
				fader.FadeOut(false);
				currentState = STATE_FADE_OUT;
			}
			break;
		case STATE_FADE_OUT:
			if( fader.currentState == clMenuColorFader.STATE.STATE_IDLE)
			{
				currentState = STATE_WAIT_DIE;
				// Destruction is delayed 0.1 seconds after the fade-out reports idle, and the
				// WAIT_DIE state keeps later frames from acting again.
				UnityEngine.Object.DestroyObject( this.gameObject, 0.1f );
			}
			break;
		case STATE_WAIT_DIE:
			  // nothing
			break;
		}
	}
	
	public void RequestfadeOut()
	{
		fadeOutWasRequested = true;
	}
	
}
