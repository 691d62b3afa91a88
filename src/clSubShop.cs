/*
 * Runs the shop screen. It fills a swipe control with one store block per product, keeps the
 * profile's selected product in step with the block the player swipes to, and unlocks products in
 * two ways: by spending tokens on a random pick, or through a Facebook sequence that Update
 * advances one step per frame. Button presses and popup answers arrive as notifications registered
 * in RegisterObservers, and the back, touch and random-unlock handlers, as well as Update, stop
 * acting once willExit is set. The no-ads purchase and purchase restore go through the IAP
 * manager, whose callbacks show result popups. Sharing grabs a screen image and passes it to the
 * Android share call.
 */
using UnityEngine;

public class clSubShop : clSubMenu {

    /// <summary>
    /// Token price of one random unlock: VerifyBallsCanBePurchasedNow compares the balance against
    /// it, and UnlockRandomBall subtracts it.
    /// </summary>
    public const int cRANDOM_BALL_COST = 100;

    public clMenuPositionComponent pMainPivot;
    public clMenuPositionComponent pPivotL;
    public clMenuPositionComponent pPivotR;

    public GameObject NoAdsPivot;
    public GameObject RestorePivot;

    public TextMesh txtCurrency;
    
    public clSwipeControl swipeControl;
    public GameObject productPrefab;

    public Color colorDefaultCover;
    public Color colorSelectedCover;

    public SpriteRenderer topCover;
    public SpriteRenderer bottomCover;

    public Color colorUnlockDisabled;

    /// <summary>
    /// Assigned in Awake, so GetInstance returns the shop that woke most recently.
    /// </summary>
    static clSubShop instance = null;
    /// <summary>
    /// Latch set by the back button. Once true, Update and the touch and unlock handlers return at
    /// once, so a second back press cannot request the menu twice.
    /// </summary>
    bool willExit = false;

    /// <summary>
    /// Holds the store blocks in creation order, which is also product ID order, because
    /// AddProducts creates product IDs 0 to cNUMBER_PRODUCTS-1 in sequence.
    /// </summary>
    clSWBStoreProduct[] productsArray;

    public float facebookUnlockElapsedTime = 0;
    /// <summary>
    /// Static flag read and cleared by AddProducts. When it is set before the shop starts, the
    /// swipe travels to the first unpurchased product, searching from array position 2.
    /// </summary>
    static public bool seekBallToUnlock = false;


    /// <summary>
    /// Step of the Facebook unlock sequence run in Update. -1 matches no case and means idle; 0 to
    /// 4 are the steps. Because the field is static, setting it to 0 starts the sequence on the
    /// next frame.
    /// </summary>
    static public int executeFacebookUnlockRequest = -1;
    /// <summary>
    /// Handle returned by the please-wait popup in step 0; step 3 passes it back to dismiss that
    /// popup.
    /// </summary>
    int popupPleaseWaitID;

    public GameObject unlockButton;
    public TextMesh txtUnlock;
    clMenuTouchComponent unlockButtonTouchComponent;
    SpriteRenderer unlockButtonSpriteRenderer;
    clMenuColorFader unlockButtonColorFader;

    public TextMesh txtIndex;

    public int lastValidProductID = -1;
    /// <summary>
    /// Swipe index seen on the previous frame. Update compares it with the active index to detect a
    /// swipe.
    /// </summary>
    public int lastSwipeControlIndex = -1;
    public int soundSwipeIndex = -1;

    void Awake( ) {
        instance = this;
    }

    static public clSubShop GetInstance() {
        return instance;
    }

    public bool VerifyBallsCanBePurchasedNow() {
        // Example: 99 tokens against a cost of 100 gives false whatever the product availability,
        // so the unlock button starts disabled.
        bool hasEnoughTokens = (clGameRefs.pProfileManager.mGetShopTokens() >= cRANDOM_BALL_COST);
        bool productsAvailableForPurchase = clGameRefs.pProfileManager.mGetProductsAvailableForPurchase();
        return hasEnoughTokens && (productsAvailableForPurchase == true);
    }
    
    // Use this for initialization
    void Start ( ) {

        // These components must be cached before the VerifyBallsCanBePurchasedNow check below,
        // because DisableUnlockButton and FadeIn use them.
        unlockButtonTouchComponent = unlockButton.GetComponent<clMenuTouchComponent>();
        unlockButtonSpriteRenderer = unlockButton.GetComponent<SpriteRenderer>();
        unlockButtonColorFader = unlockButton.GetComponent<clMenuColorFader>();

        AddProducts();
        UpdatePlayerCurrency();

        willExit = false;

        SetupIAP();

        // With ads already removed, the restore button takes the no-ads button's place; SetupIAP
        // has just hidden the no-ads button in that case.
        if( clGameRefs.pProfileManager.mGetNoAds() == true ){
            RestorePivot.transform.position = NoAdsPivot.transform.position;
        }

        RestorePivot.SetActive( false );


        if( VerifyBallsCanBePurchasedNow() == false ) {
            DisableUnlockButton();
        } else {
            unlockButtonColorFader.FadeIn( false );
        }
   }

    /// <summary>
    /// Greys out the random unlock button. Input is turned off, both the text and the sprite are
    /// tinted with colorUnlockDisabled, and the color fader is switched off together with the tint.
    /// </summary>
    public void DisableUnlockButton() {
        unlockButtonTouchComponent.SetInputEnabled( false );
        txtUnlock.color = colorUnlockDisabled;
        unlockButtonSpriteRenderer.color = colorUnlockDisabled;
        unlockButtonColorFader.enabled = false;
    }

    void AddProducts(){
        productsArray = new clSWBStoreProduct[clGameDefs.cNUMBER_PRODUCTS];

        int item = 0;
        // Every product except the last is created with isLastProduct false; the final one, with
        // ID cNUMBER_PRODUCTS-1, is created with true.
        for( item = 0; item < clGameDefs.cNUMBER_PRODUCTS-1; ++item ){
            productsArray[item] = AddProduct( 0, item, false ) as clSWBStoreProduct;
        }
        productsArray[clGameDefs.cNUMBER_PRODUCTS-1] = AddProduct( 0, (clGameDefs.cNUMBER_PRODUCTS-1), true ) as clSWBStoreProduct;

        // Each block gets a reference to the shop's swipe control once all blocks exist.
        for( item = 0; item < clGameDefs.cNUMBER_PRODUCTS; ++item ){
            productsArray[item].parentSwipeControl = swipeControl;
        }

        // Restores the saved selection: the block is selected, the swipe snaps to it, and the
        // tracking indices start at it, so the first Update sees no change.
        int activeProductID = clGameRefs.pProfileManager.mGetShopIndex();
        SetSelectedProduct( activeProductID, true );

        int shopIndex = GetSwipeBlockIndexForProductID( activeProductID, 0 );
        swipeControl.SnapToBlockIndex( shopIndex );
        lastSwipeControlIndex = shopIndex;

        lastValidProductID = activeProductID;

        soundSwipeIndex = lastSwipeControlIndex;

        if( seekBallToUnlock == true ) {
            seekBallToUnlock = false;
            // The search starts at position 2 and passes that array position to
            // TravelToBlockIndex. If every product from 2 on is purchased, the view stays on the
            // saved selection.
            for( int idx = 2; idx < productsArray.Length; idx++ ) {
                if( productsArray[idx].blockItem.purchased == false ) {
                    swipeControl.TravelToBlockIndex( idx );
                    break;
                }
            }
        }
    }

	/// <summary>
	/// The main pivot springs in at once and the side pivots follow after a 0.2 delay. On the way
	/// out the order is reversed: the side pivots leave first and the main pivot after 0.1.
	/// </summary>
	public override void SpringInComponents(){
        pMainPivot.SpringToShowingPosition( 0.0f );
        pPivotL.SpringToShowingPosition( 0.2f );
        pPivotR.SpringToShowingPosition( 0.2f );
	}

	public override void SpringOutComponents(){
        pMainPivot.SpringToHiddenPosition( 0.1f );
        pPivotL.SpringToHiddenPosition( 0.0f );
        pPivotR.SpringToHiddenPosition( 0.0f );        
    }

    /// <summary>
    /// Hides the pivots instantly while the congratulations popup is on screen;
    /// NTF_RESTORE_SHOP_PIVOTS brings them back.
    /// </summary>
    public void SnapPivotsToHiddenPosition ( ) {
        pMainPivot.SnapToHiddenPosition();
        pPivotL.SnapToHiddenPosition();
        pPivotR.SnapToHiddenPosition();
    }

    /// <summary>
    /// Posted by the OK button of the popup that UnlockRandomBall requests, so the shop reappears
    /// once the popup is closed.
    /// </summary>
    public void NTF_RESTORE_SHOP_PIVOTS ( ) {
        pMainPivot.SnapToShowingPosition();
        pPivotL.SnapToShowingPosition();
        pPivotR.SnapToShowingPosition();
    }

	/// <summary>
	/// Each name registered here matches a public method of this class. UnRegisterObservers removes
	/// the same set.
	/// </summary>
	public override void RegisterObservers(){
		base.RegisterObservers();
		clNotificationCenter.AddObserver(this, "NTF_BACK_BTN_PRESSED");

        clNotificationCenter.AddObserver(this, "NTF_BLOCK_ITEM_TOUCH");
        clNotificationCenter.AddObserver(this, "NTF_BTN_UNLOCK_RANDOM");

        clNotificationCenter.AddObserver(this, "NTF_BTN_NO_ADS");
        clNotificationCenter.AddObserver(this, "NTF_REMOVE_ADS_BUTTON");
        clNotificationCenter.AddObserver(this, "NTF_BTN_RESTORE_IAP");

        clNotificationCenter.AddObserver( this, "NTF_RESTORE_SHOP_PIVOTS" );

        clNotificationCenter.AddObserver( this, "NTF_SUB_SHOP_SHARE" );
        clNotificationCenter.AddObserver( this, "NTF_SHOP_CHAR_SHARE_GRAB_DONE" );
	}

	public override void UnRegisterObservers(){
		base.UnRegisterObservers();
		clNotificationCenter.RemoveObserver(this, "NTF_BACK_BTN_PRESSED");
		
		clNotificationCenter.RemoveObserver(this, "NTF_BLOCK_ITEM_TOUCH");
        clNotificationCenter.RemoveObserver(this, "NTF_BTN_UNLOCK_RANDOM");

        clNotificationCenter.RemoveObserver(this, "NTF_BTN_NO_ADS");
        clNotificationCenter.RemoveObserver(this, "NTF_REMOVE_ADS_BUTTON");
        clNotificationCenter.RemoveObserver(this, "NTF_BTN_RESTORE_IAP");

        clNotificationCenter.RemoveObserver( this, "NTF_RESTORE_SHOP_PIVOTS" );

        clNotificationCenter.RemoveObserver( this, "NTF_SUB_SHOP_SHARE" );
        clNotificationCenter.RemoveObserver( this, "NTF_SHOP_CHAR_SHARE_GRAB_DONE" );
	}

    /// <summary>
    /// Shows the token balance through mFormatValue. It is called on start and after each unlock,
    /// so the label follows spending.
    /// </summary>
    public void UpdatePlayerCurrency() {
        txtCurrency.text = clAuxFunctions.mFormatValue( clGameRefs.pProfileManager.mGetShopTokens() );
    }

    /// <summary>
    /// Marks a product as owned and selects it. With forceSpecificBallID false, it charges
    /// cRANDOM_BALL_COST, lets the profile choose a random product and shows a popup. With true, it
    /// unlocks forcedBallIndex free and without a popup; the Facebook sequence uses this with
    /// product 1.
    /// </summary>
    void UnlockRandomBall( bool forceSpecificBallID, int forcedBallIndex ) {

        // Read before the shop data changes, so the old selection can be cleared below even though
        // pIndex will already hold the new product.
        int currentBallIndex = clGameRefs.pProfileManager.mGetShopIndex();

        clProfileManagerDefs.stShop shopData = clGameRefs.pProfileManager.mGetShopData();

        int newBallIndex;
        if( forceSpecificBallID == false ) {
            shopData.pTokens -= cRANDOM_BALL_COST;
            newBallIndex = clGameRefs.pProfileManager.mGetRandomProductForPurchase();
        } else {
            newBallIndex = forcedBallIndex;
        }

        // Ownership, the new selection and any token deduction are written in one mSetShopData
        // call and then saved before the UI is touched.
        shopData.pProduct[newBallIndex] = true;
        shopData.pIndex = newBallIndex;

        // Stored in a static field of clPopupFunnyUnlock before the popup is requested.
        clPopupFunnyUnlock.BallToBeUnlockedIndex = newBallIndex;

        clGameRefs.pProfileManager.mSetShopData( shopData );
        clGameRefs.pProfileManager.mSaveData();

        UpdatePlayerCurrency(  );

        int swipeBlockIndex = GetSwipeBlockIndexForProductID( newBallIndex, 0 );
        clSWBStoreProduct product = swipeControl.blocks[swipeBlockIndex] as clSWBStoreProduct;
        // Updates the block's display as purchased before the selection moves to it.
        product.SetPurchased( true, true, true );

        DeselectProduct( currentBallIndex );

        SetSelectedProduct( newBallIndex, true );
        swipeControl.SnapToBlockIndex( swipeBlockIndex );

        // Only paid unlocks show the congratulations popup. The pivots are hidden right after the
        // request, and the popup's OK posts NTF_RESTORE_SHOP_PIVOTS to snap them back.
        if( forceSpecificBallID == false ) {
            clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(
                /* popupType */ 6,
                clLocStrings.cLST_POPUP_TITLE_CONGRATULATIONS[clGameData.pLocalization.pLanguageIdx],
                string.Empty,
                clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
                /* notificationName */  "NTF_RESTORE_SHOP_PIVOTS",
                false
            );
            SnapPivotsToHiddenPosition();
        }

        clMissionSystem.NotifyMissionEvent( MissionConsts.AcquireNewBall, 1, null );

        // Re-checked after each unlock, because the balance may now be below 100 or no products
        // may be left to buy.
        if( VerifyBallsCanBePurchasedNow() == false ) {
            DisableUnlockButton();
        }
    }

    /// <summary>
    /// Acts on a block tap. For an unpurchased block, only product 1 responds: it starts the
    /// Facebook unlock, but only when the tapped block is the centred one and a connection exists.
    /// For a purchased block, any product except 0 starts a share.
    /// </summary>
    void HandleProductBlockTouch( int swipeBlockIndex, int productID ) {
        clSWBStoreProduct product = swipeControl.blocks[swipeBlockIndex] as clSWBStoreProduct;
        if( product.blockItem.purchased == false ) {

            if( productID == 1 ) {//purchase via facebook
                // A tap on a block that is not the centred one is ignored, so a tap on a neighbour
                // does not trigger the unlock.
                if( swipeControl.GetActiveIndex() != swipeBlockIndex ) {
                    return;
                }

                if( clAndroidTools.mIsConnected() == false ){
                    clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(
                        /* int popupType */ 0,
                        /* string title */  clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx],
                        /* string msg */    clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx],
                                            clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
                                            string.Empty,
                                            true
                    );
                    return;
                }

                // Starting the sequence here lets Update show the wait popup and run the Facebook
                // call on the following frames.
                executeFacebookUnlockRequest = 0;
            } else {
                return;
            }
        } else {

            if( productID == 0 )
                return;
            //share
            product.SimulateShareTouch();

            // NTF_SUB_SHOP_SHARE grabs the profile's selected product, not the tapped block's ID.
            NTF_SUB_SHOP_SHARE();
        }
    }

    /// <summary>
    /// Loads the named particle prefab from the resources folder under cPREFAB_PARTICLE_PATH and
    /// spawns it at aPosition with no parent, so it does not move with the menu. An empty name does
    /// nothing.
    /// </summary>
    protected void mFireParticle( string aParticle, Vector3 aPosition )
    {
        if( aParticle.Length > 0 )
        {
            string lParticlePath = clGameDefs.cPREFAB_PARTICLE_PATH + aParticle;
            GameObject lParticle = Instantiate( Resources.Load( lParticlePath ) ) as GameObject;
            if( lParticle != null )
            {
                lParticle.name = aParticle;
                lParticle.transform.parent = null;
                lParticle.transform.position = aPosition;
            }
        }
    }

    /// <summary>
    /// Maps the product ID to its block and clears that block's selected look; the profile is not
    /// changed.
    /// </summary>
    void DeselectProduct ( int theProductID ) {
        int shopIndex = GetSwipeBlockIndexForProductID( theProductID, 0 );
        clSWBStoreProduct lastProduct = swipeControl.blocks[shopIndex] as clSWBStoreProduct;
        lastProduct.SetSelected( false );
    }

    /// <summary>
    /// Moves the highlight from the profile's current product to theProductID, then stores and
    /// saves the new index. When both are the same, the block is simply re-selected.
    /// </summary>
    public void SetSelectedProduct( int theProductID, bool supressParticles ) {
        int theCategory = 0;

        int lastSelectedProductID = clGameRefs.pProfileManager.mGetShopIndex();
        if( lastSelectedProductID != theProductID ) {
            DeselectProduct ( lastSelectedProductID );
        }

        int shopIndex = GetSwipeBlockIndexForProductID( theProductID, theCategory );
        clSWBStoreProduct product = swipeControl.blocks[shopIndex] as clSWBStoreProduct;
        product.SetSelected( true );

        clGameRefs.pProfileManager.mSetShopIndex( theProductID );
        clGameRefs.pProfileManager.mSaveData();
        // Example: if cNUMBER_PRODUCTS were 12, block index 4 would show "5/12".
        txtIndex.text = (shopIndex + 1) + "/" + clGameDefs.cNUMBER_PRODUCTS;
    }

    /// <summary>
    /// Instantiates the product prefab, appends it to the swipe control and configures it as a
    /// store product. It returns null and logs an error if the prefab is missing, has no
    /// clSwipeControlBlock, or is not a clSWBStoreProduct.
    /// </summary>
    public clSwipeControlBlock AddProduct( int productCategory, int productID, bool isLastProduct ) {
        
        if( productPrefab == null ) {
            Debug.Log( "ERROR: product model prefab is null! maybe its not assigned." );
            return null;
        }

        GameObject productObj = Instantiate( productPrefab );
        clSwipeControlBlock blockScript = productObj.GetComponent<clSwipeControlBlock>();

        if( blockScript == null ) {
            Debug.Log( "ERROR: Unable to get swipe control block script from provided product prefab" );
            return null;
        }

        swipeControl.AppendCustomBlock( productObj );

        clSWBStoreProduct productScript;

        productScript = blockScript as clSWBStoreProduct;
        if( productScript == null ) {
            Debug.Log( "ERROR: unable to typecast swipe control block to store product block" );
            return null;
        }

        // blockScript.index is read after AppendCustomBlock, so SetParameters receives the
        // position the swipe control gave the block.
        productScript.SetParameters( blockScript.index, productID, isLastProduct );
        return blockScript;
    }

    /// <summary>
    /// Linear search through the swipe blocks that returns the index of the first block whose
    /// productID matches. productCategory is used only in the error log. It returns -1 when no
    /// block matches.
    /// </summary>
    public int GetSwipeBlockIndexForProductID( int productID, int productCategory ) {
        foreach( clSWBStoreProduct block in swipeControl.blocks ) {
            if ( block.blockItem.productID == productID ) {
                return block.index;
            }
        }
        Debug.Log( "ERROR: Requested product with ID:" + productID + " and Category: " + productCategory + " was not found in the swipe control!" );
        return -1;
    }

    //BUTTONS HANDLERS
    public void NTF_BACK_BTN_PRESSED ( ) {
        if( willExit == true ) {
            return;
        }
        willExit = true;
        clMenuManager.GetInstance().RequestMenuIndex( Scene.MainMenu );
    }

    public void NTF_BLOCK_ITEM_TOUCH( clNotification n ) {
        if( willExit == true ) {
            return;
        }
        // Both values arrive as strings in the notification hashtable: the first is the product
        // ID, the second is the swipe block index, and they are passed on in reverse order.
        int theProductID = int.Parse( (string)n.pData[clMenuTouchComponent.HASHTABLE_STR] );
        int targetSWBIndex = int.Parse( (string)n.pData[clMenuTouchComponent.HASHTABLE_STR2] );

        HandleProductBlockTouch( targetSWBIndex, theProductID );
    }

    public void NTF_BTN_UNLOCK_RANDOM ( ) {
        if( willExit == true ) {
            return;
        }
        UnlockRandomBall( false, 0 );
    }
    #region IAP

    /// <summary>
    /// Marks a product as owned and saves it without touching tokens, the selection or any shop UI.
    /// Because it is static, it can be called when no shop exists.
    /// </summary>
    static public void UnlockSpecificBallSilent( int newBallIndex )
    {
        clProfileManagerDefs.stShop shopData = clGameRefs.pProfileManager.mGetShopData();
        shopData.pProduct[newBallIndex] = true;

        clGameRefs.pProfileManager.mSetShopData( shopData );
        clGameRefs.pProfileManager.mSaveData();

        clMissionSystem.NotifyMissionEvent( MissionConsts.AcquireNewBall, 1, null );
    }
    #endregion

    #region Update
    public void Update ( ) {

        if( willExit == true ) {
            return;
        }

        // Runs one step per frame. Step 0 shows the wait popup; steps 1 and 2 each use one frame,
        // and 2 calls Facebook; step 3 waits; step 4 unlocks product 1 for free and returns to
        // idle.
        switch( executeFacebookUnlockRequest ) {
            case 0:
                facebookUnlockElapsedTime = 0;
                popupPleaseWaitID = clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupNoButtons(
                    /* int popupType */ 3,
                    /* string title */  string.Empty,
                    /* string msg */    clLocStrings.cLST_POPUP_MSG_PLEASE_WAIT[clGameData.pLocalization.pLanguageIdx],
                    /* string actionNotification */ string.Empty,
                    /* bool clearPopupStack */ false, 
                    /* float positionY */   0.0f
                );

                executeFacebookUnlockRequest++;
            break;
            case 1:
                executeFacebookUnlockRequest++;
            break;
            case 2:
                executeFacebookUnlockRequest++;

                clAndroidTools.mCallFacebook();
            break;
            case 3:
                facebookUnlockElapsedTime += Time.deltaTime;
                // The wait is measured in real frame time. At 60 frames per second, about 60
                // frames pass in this step before the popup is dismissed.
                if( facebookUnlockElapsedTime >= 1.0f ) {
                    clGameRefs.pMenuManager.pScript.pPopupManager.RequestDismissPopUp( popupPleaseWaitID );
                    executeFacebookUnlockRequest++;
                }
            break;
            case 4:
                UnlockRandomBall( true, 1 );
                executeFacebookUnlockRequest = -1;
            break;
        }

        int activeIndex = swipeControl.GetActiveIndex();
        
        // When the swipe lands on a new block, only a purchased product becomes the selection; an
        // unpurchased one is shown without changing the saved index.
        if( activeIndex != lastSwipeControlIndex ) {
            clSWBStoreProduct product = swipeControl.blocks[activeIndex] as clSWBStoreProduct;
            if( product.blockItem.purchased == true ) {
                SetSelectedProduct( product.blockItem.productID, true );
            }

            lastSwipeControlIndex = activeIndex;
            // The counter follows the swipe position even when the selection does not change.
            txtIndex.text = (activeIndex+1) + "/" + clGameDefs.cNUMBER_PRODUCTS;
        }
    }

    /// <summary>
    /// Hides the no-ads button once the profile records that ads are removed.
    /// </summary>
    public void SetupIAP(){

        bool na = clGameRefs.pProfileManager.mGetNoAds();
        NoAdsPivot.gameObject.SetActive( na == false );
    }

    void mBuyProduct( string aProduct )
    {
        clGameRefs.pIAPManager.mPurchaseProduct( aProduct, mBuyProductCallback );
    }

    /// <summary>
    /// Result 1 is success: the banner is hidden, the no-ads flag is saved, the restore button
    /// moves into the freed slot, and NTF_REMOVE_ADS_BUTTON, which this shop observes, hides the
    /// no-ads button. Result 2 shows a failure popup. Any other value does nothing.
    /// </summary>
    void mBuyProductCallback( int aResult )
    {
        if( aResult == 1 ){

            clGameRefs.pAdManager.mHideBanner();
            clGameRefs.pProfileManager.mSetNoAds();
            clGameRefs.pProfileManager.mSaveData();

            RestorePivot.transform.position = NoAdsPivot.transform.position;

            clNotificationCenter.PostNotification( this, "NTF_REMOVE_ADS_BUTTON" );

        } else if( aResult == 2 ) {

            clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(
                // popupType
                0,
                // title
                clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx],
                // message
                clLocStrings.cLST_POPUP_MSG_TRANSACTION_FAILED[clGameData.pLocalization.pLanguageIdx],
                // buttonA locstring
                clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
                // buttonA notification
                string.Empty,
                true
            );
        }
    }
    #endregion

    public void NTF_BTN_NO_ADS ( ) {

        // Without a connection, the purchase is not attempted and a try-again popup is shown
        // instead.
        if( clAndroidTools.mIsConnected() == false ){
            clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(
                /* int popupType */ 0,
                /* string title */  clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx],
                /* string msg */    clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx],
                                    clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
                                    string.Empty,
                                    true
            );
            return;
        }

        mBuyProduct( clIAPManager.cPRODUCT_NOADS );
    }

    public void NTF_REMOVE_ADS_BUTTON( ) {
        NoAdsPivot.gameObject.SetActive( false );
    }

    public void NTF_BTN_RESTORE_IAP ( ) {
        mRestorePurchases();
    }

    /// <summary>
    /// Checks the connection first, then asks the IAP manager to restore transactions;
    /// mRestorePurchasesCallback reports the result.
    /// </summary>
    void mRestorePurchases () {

        if( clAndroidTools.mIsConnected() == false ){
            clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(
                /* int popupType */ 0,
                /* string title */  clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx],
                /* string msg */    clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx],
                                    clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
                                    string.Empty,
                                    true
            );
            return;
        }

        clGameRefs.pIAPManager.mRestoreTransactions( mRestorePurchasesCallback);
    }

    /// <summary>
    /// Result 1 shows a restored message and result 2 shows a failure message. Other values show
    /// nothing.
    /// </summary>
    void mRestorePurchasesCallback( int aResult ){
        if( aResult == 1 ){
            clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(
                // popupType
                0,
                // title
                clLocStrings.cLST_POPUP_TITLE_ALERT[clGameData.pLocalization.pLanguageIdx],
                // message
                clLocStrings.cLST_POPUP_MSG_TRANSACTIONS_HAVE_BEEN_RESTORED[clGameData.pLocalization.pLanguageIdx],
                // buttonA locstring
                clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
                // buttonA notification
                string.Empty,
                true
            );
        } else if( aResult == 2 ) {
            clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(
                0,
                clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx],
                clLocStrings.cLST_POPUP_MSG_TRANSACTION_FAILED[clGameData.pLocalization.pLanguageIdx],
                clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
                /* notificationName */  string.Empty,
                true
            );
        }
    }
    void OnDestroy(){
        // Requests a full garbage collection when the shop object is destroyed.
        System.GC.Collect();
    }
    public void NTF_SUB_SHOP_SHARE ( ) {

        int activeIndex = swipeControl.GetActiveIndex();
        
        // Block 0 is not shared.
        if( activeIndex == 0 ){
            return;
        }

        int textureToBeGrabbed = clGameRefs.pProfileManager.mGetShopIndex();

        clShareBuffer.instance.SetupPivot_CharacterShare( textureToBeGrabbed );
        // The grab runs in the background, and its completion is reported through
        // NTF_SHOP_CHAR_SHARE_GRAB_DONE, which this shop observes.
        clShareBuffer.instance.RequestGrabScreen( /* setupBackGroundForTransparency*/ false, /* notificationOnFinishedName */ "NTF_SHOP_CHAR_SHARE_GRAB_DONE" );
    }

    public void NTF_SHOP_CHAR_SHARE_GRAB_DONE ( ) {

        // If the share buffer could not produce an image, an oops popup is shown instead of
        // sharing.
        if( clShareBuffer.instance.canShareImage == true ) {

            Texture2D image = clShareBuffer.instance.shareImage;
            string content = "Check out what I've just unlocked in #LineRide !";

            clAndroidTools.ShareScreenshot( image, content, string.Empty );
        } else {
            clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(
                /* int popupType */ 0,
                /* string title */  clLocStrings.cLST_POPUP_TITLE_OOPS[clGameData.pLocalization.pLanguageIdx],
                /* string msg */    clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx],
                                    clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
                                    string.Empty,
                                    true
            );
            return;
        }
    }
}
