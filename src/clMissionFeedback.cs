/*
 * Shows one mission message that fades its text and backing in, holds it, fades both out and then
 * destroys its own object. Start begins the fade-in, LateUpdate steps through states 0 to 2, and
 * SetText fits the message to the panel.
 */
using UnityEngine;
using TMPro;

public class clMissionFeedback : MonoBehaviour
{    
    public TextMesh		text;
    public clMenuColorFader	textFader;
    public clMenuColorFader	baseFader;
    
	float			elapsedTime;
	int				currentState;
	
    // Use this for initialization
    void Start()   
	{
		textFader.SetFadedOut();
		baseFader.SetFadedOut();
		textFader.FadeIn();
		baseFader.FadeIn();
		elapsedTime = 0.0f;
		currentState = 0;
	}	
	
    void LateUpdate () 
	{
		switch( currentState )
		{
			case 0: //in
				// The timer starts in Start, so the fade-in time counts toward this one second.
				elapsedTime += Time.deltaTime;
				if( elapsedTime > 1.0f )
				{
					textFader.FadeOut();
					baseFader.FadeOut();
					currentState = 1;
				}
				break;
				
			case 1: //out
				// Only the text fader being idle ends the fade-out; the base fader is not checked.
				if( textFader.IsIdle() )
				{
					currentState = 2;
					Destroy( gameObject, 0.2f );
				}
				break;
				
			case 2:
				break;
		}
		
	}
	
	public void SetText( string theText )
    {
        // Strings of up to 17 characters are shown as given; longer ones go through the helper
        // with a count of 15.
        if ( theText.Length > 17 )
        {
            text.text = clAuxFunctions.mBoxStringAtCharCountNoReturnAtTheEnd( 15, theText );
        }
        else
        {
            text.text = theText;
        }

        int retCount = 0;
        for(int i = 0; i < text.text.Length; i++ )
        {
            if( text.text[i] == '\n' )
            {
                retCount++;
            }
        }

        // Two or more line breaks stretch the backing to 1.5 times its height and move it and the
        // text down 0.2 units. Each call that meets this test stretches it again.
        if( retCount > 1 )
        {            
            baseFader.gameObject.transform.localScale = new Vector3( baseFader.gameObject.transform.localScale.x, baseFader.gameObject.transform.localScale.y * 1.5f, baseFader.gameObject.transform.localScale.z );
            baseFader.gameObject.transform.Translate( 0.0f, -0.2f, 0.0f );
            text.gameObject.transform.Translate( 0.0f, -0.2f, 0.0f );
        }
	}
}
