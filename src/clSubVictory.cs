/*
 * Victory screen that counts two numbers up in turn once its main pivot has stopped moving: the
 * level score from zero, and the best total from the previous best. A state machine in Update
 * finds the next field with a non-zero target, scales its labels in, adds a tenth of the target at
 * a fixed step interval until the target is reached, then scales the labels out and goes on to the
 * next field until none are left. Start must run first, because it fills the target and buffer
 * arrays that Update reads.
 */
using UnityEngine;

public class clSubVictory : clSubMenu {

    public clMenuPositionComponent pMainPivot;

    public TextMesh pHeader;

    public const int DV_LEVEL_SCORE = 0;
    public const int DV_TOTAL_SCORE = 1;

    public const int DATA_FIELD_COUNT = 2;

    public TextMesh[] pDataDesc;
    public TextMesh[] pDataValues;

    /// <summary>
    /// The previous and the new best score, read from the profile on Start.
    /// </summary>
    struct stScore {
        public int pPrevious;
        public int pBest;
    }

    stScore pScore;

    public int currentState;
    public int currentFieldIndex;

    /// <summary>
    /// Target divided by this gives the amount added per step, so a field takes about ten steps to
    /// fill.
    /// </summary>
    const int INCREMENT_STEPS_PER_FIELD = 10;
    /// <summary>
    /// Seconds between increments. Example: ten steps take a little over 0.32 s.
    /// </summary>
    const float INCREMENT_DELAY_PER_STEP = 0.032f;

    /// <summary>
    /// Final value of each field, indexed by DV_LEVEL_SCORE and DV_TOTAL_SCORE.
    /// </summary>
    int[] dataTargetValues;
    /// <summary>
    /// Value currently shown in each field while it counts up.
    /// </summary>
    int[] dataBufferValues;

    int currentFieldIncrementAmmount;
    float incrementElapsedTime;

    bool soundCounterFlipState;

    float elapsedTime;

    const int STATE_WAIT_STOP_MOVING = 0;
    const int STATE_SETUP_NEXT_BANG_FIELD = 1;
    const int STATE_BANG_FIELD = 2;
    /// <summary>
    /// The states are not consecutive, so only the first step may use ++; the later states are
    /// assigned by name.
    /// </summary>
    const int STATE_BANG_OVER = 30;
    const int STATE_IDLE = 40;

    // Use this for initialization
    void Start ( ) {

        elapsedTime = 0;

        // Only the previous score and the best score are kept; the other two out values are
        // discarded.
        clGameRefs.pProfileManager.mGetScore(out pScore.pPrevious, out _, out pScore.pBest, out _);

        dataTargetValues = new int[DATA_FIELD_COUNT] { clGameData.pProperties.pScore, pScore.pBest };
        dataBufferValues = new int[DATA_FIELD_COUNT];

        ResetValueFields();
        // Set after ResetValueFields zeroed both fields, so the total counts up from the previous
        // best rather than from zero.
        dataBufferValues[DV_TOTAL_SCORE] = pScore.pPrevious;
        pDataValues[DV_TOTAL_SCORE].text = clAuxFunctions.mFormatValue( pScore.pPrevious );

        currentState = STATE_WAIT_STOP_MOVING;
    }

    void ResetValueFields( ) {
        for( int idx = 0; idx < DATA_FIELD_COUNT; ++idx ) {
            dataBufferValues[idx] = 0;
            pDataValues[idx].text = dataBufferValues[idx].ToString();
        }
    }

    // Update is called once per frame
    void Update ( ) {

        switch( currentState ) {

            case STATE_WAIT_STOP_MOVING:
                if( pMainPivot.IsIdle() == true ){
                    // Starting at -1 lets the setup state's first increment land on field 0.
                    currentFieldIndex = -1;
                    currentState++;
                }
            break;

            case STATE_SETUP_NEXT_BANG_FIELD:

                currentFieldIndex++;

                int guard = 0;

                // Skips fields whose target is 0. Example: a level score of 0 moves straight on to
                // the total field. Reaching DATA_FIELD_COUNT ends the loop.
                while( true ) {
                    guard++;

                    if( currentFieldIndex >= DATA_FIELD_COUNT ) {
                        break;
                    }

                    if( dataTargetValues[currentFieldIndex] != 0 ){
                        break;
                    }

                    currentFieldIndex++;

                    if( guard > 500 ) {
                        Debug.Log( "WARNING: Loop prevent trigger! Something is wrong..." );
                        break;
                    }
                }

                if( currentFieldIndex < DATA_FIELD_COUNT ){
                    if( pDataDesc[currentFieldIndex] != null ) {
                        clMenuScaler ms = pDataDesc[currentFieldIndex].gameObject.GetComponent<clMenuScaler>( );
                        if( ms != null ) {
                            ms.ScaleIn( /*instantaneous*/ false );
                        }
                    }

                    if( pDataValues[currentFieldIndex] != null ) {
                        clMenuScaler ms = pDataValues[currentFieldIndex].gameObject.GetComponent<clMenuScaler>( );
                        if( ms != null ) {
                            ms.ScaleIn( /*instantaneous*/ false );
                        }
                    }

                    // Example: a target of 257 gives 25 per step, and 7 gives 0, which is raised
                    // to 1, so the count always advances.
                    currentFieldIncrementAmmount = dataTargetValues[currentFieldIndex] / INCREMENT_STEPS_PER_FIELD;
                    if( currentFieldIncrementAmmount <= 0 ){
                        currentFieldIncrementAmmount = 1;
                    }

                    incrementElapsedTime = 0;
                    currentState = STATE_BANG_FIELD;
                }else{
                    currentState = STATE_BANG_OVER;
                }
            break;

            case STATE_BANG_FIELD:
                incrementElapsedTime += Time.deltaTime;
                if( incrementElapsedTime > INCREMENT_DELAY_PER_STEP ) {
                    soundCounterFlipState = !soundCounterFlipState;

                    incrementElapsedTime = 0;
                    dataBufferValues[currentFieldIndex] += currentFieldIncrementAmmount;
                    // Overshoot is clamped. Example: 257 at 25 per step reaches 275 on the
                    // eleventh step and is cut to 257. If the best equals the previous score, the
                    // clamp happens on the first step.
                    if( dataBufferValues[currentFieldIndex] >= dataTargetValues[currentFieldIndex] ) {
                        dataBufferValues[currentFieldIndex] = dataTargetValues[currentFieldIndex];

                        if( pDataDesc[currentFieldIndex] != null ) {
                            clMenuScaler ms = pDataDesc[currentFieldIndex].gameObject.GetComponent<clMenuScaler>( );
                            if( ms != null ) {
                                ms.ScaleOut( /*instantaneous*/ false );
                            }
                        }

                        if( pDataValues[currentFieldIndex] != null ) {
                            clMenuScaler ms = pDataValues[currentFieldIndex].gameObject.GetComponent<clMenuScaler>( );
                            if( ms != null ) {
                                ms.SetScaledOut( );
                            }
                        }

                        currentState = STATE_SETUP_NEXT_BANG_FIELD;
                    }
                    // Runs after the clamp, so the final frame shows the exact target.
                    pDataValues[currentFieldIndex].text = clAuxFunctions.mFormatValue( dataBufferValues[currentFieldIndex] );
                }
            break;

            case STATE_BANG_OVER:
                currentState = STATE_IDLE;
            break;

            case STATE_IDLE:
                //idle
            break;
        }
    }

    #region IMenuComponent Implementation
    /// <summary>
    /// The shadow is attached and removed together with the pivot's movement.
    /// </summary>
    public override void SpringInComponents(){
        pMainPivot.SpringToShowingPosition( 0.0f );
        AttachShadow();
	}

	public override void SpringOutComponents(){
        pMainPivot.SpringToHiddenPosition( 0.0f );
        RemoveShadow();
	}
    
	public override void RegisterObservers(){
		base.RegisterObservers();
		clNotificationCenter.AddObserver( this, "NTF_GO_MENU_BTN" );
		clNotificationCenter.AddObserver( this, "NTF_NEXT_BTN" );
		clNotificationCenter.AddObserver( this, "NTF_TRY_AGAIN_BTN" );
	}

	public override void UnRegisterObservers(){
		base.UnRegisterObservers();
		clNotificationCenter.RemoveObserver( this, "NTF_GO_MENU_BTN" );
		clNotificationCenter.RemoveObserver( this, "NTF_NEXT_BTN" );
		clNotificationCenter.RemoveObserver( this, "NTF_TRY_AGAIN_BTN" );
	}
	#endregion

    //BUTTONS
	public void NTF_GO_MENU_BTN(){
	}

	public void NTF_NEXT_BTN() {
    }

	public void NTF_TRY_AGAIN_BTN() {
	}
}
