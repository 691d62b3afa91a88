/*
 * Tutorial screen whose play button freezes the tutorial animation and starts a new game, ignoring
 * repeated presses.
 */
using UnityEngine;

public class clSubTutorial : clSubMenu {

    public clMenuPositionComponent pMainPivot;

    public Animator tutorialAnimator;

    bool isDone;

    // Use this for initialization
    void Start ( ) {
        isDone = false;
    }

    public override void SpringInComponents(){
        pMainPivot.SpringToShowingPosition( 0.0f );
	}

	public override void SpringOutComponents(){
        // Hides at once rather than springing out.
        pMainPivot.SnapToHiddenPosition();
	}

    public override void RegisterObservers() {
        base.RegisterObservers();
        clNotificationCenter.AddObserver( this, "NTF_GO_GAME_BTN" );
    }

    public override void UnRegisterObservers() {
        base.UnRegisterObservers();
        clNotificationCenter.RemoveObserver( this, "NTF_GO_GAME_BTN" );
    }

    public void NTF_GO_GAME_BTN(){

        // Latch: only the first press starts the game.
        if( isDone == true ){
          return;
        }

        isDone = true;

        // Speed 0 freezes the tutorial animation on its current frame.
        tutorialAnimator.speed = 0;

        clGameRefs.pGameManager.mEventGameOverBtPlayAgain();
    }
}
