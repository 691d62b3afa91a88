/*
 * Checks the shop sub-menu and the main-menu entries tied to it: swiping between ball cards,
 * selecting owned balls, the 100-token random unlock, the remove-ads purchase and restore, the
 * like reward, sharing a ball image and the shop highlight. Player saves a profile with the given
 * tokens and boots again on that folder, so the menus are built from the saved state. OpenShop
 * taps the shop button and asserts that the shop is the active sub-menu. DragFrom performs a
 * sideways finger drag across frames. MissionProgress reads mission counters. Persistence is
 * checked by booting again on the returned folder.
 */
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Read on each access, so it follows the profile manager of the latest boot.
	/// </summary>
	static clProfileManager Profile { get { return clGameRefs.pProfileManager; } }

	// A saved player with these tokens (and ball 1 owned if asked), booted again so the menus see it.
	static string Player(int aTokens, bool aOwnsBall1 = false)
	{
		string wData = Play.Boot();
		Profile.mAddShopTokens(aTokens);
		Profile.mSaveData();
		// When asked, ball 1 is made owned, and the boot that follows builds the menus with it.
		if (aOwnsBall1) clSubShop.UnlockSpecificBallSilent(1);
		Play.Boot(wData);
		return wData;
	}

	static clSubShop OpenShop()
	{
		Play.Run("tap NTF_BTN_SHOP", "wait 2");
		Assert.Equal(Scene.Shop, clMenuManager.GetInstance().activeSubMenuIndex);
		return clSubShop.GetInstance();
	}

	static clSWBStoreProduct Card(clSubShop aShop, int aIndex)
	{
		// The cast throws if the block at aIndex is not a store-product card.
		return (clSWBStoreProduct)aShop.swipeControl.blocks[aIndex];
	}

	// A finger put down on the active object NAME and dragged sideways by aDx pixels before it lifts.
	static void DragFrom(string aName, float aDx)
	{
		Vector2 wFrom;
		// Fails the test if the named object is not on screen.
		Assert.True(Program.ScreenPointOf(aName, out wFrom));
		EngineHost.SetPointer(true, wFrom);
		Program.Steps(1);
		// The move happens one frame after the press and the lift one frame later, at the moved
		// point. Sixty frames then let the cards settle. A positive aDx drags right, towards the
		// previous card.
		EngineHost.SetPointer(true, wFrom + new Vector2(aDx, 0f));
		Program.Steps(1);
		EngineHost.SetPointer(false, wFrom + new Vector2(aDx, 0f));
		Program.Steps(60);
	}

	static int MissionProgress(int aEvent)
	{
		// Takes the highest executedAmount among the slots for this event. Max throws if no slot
		// has that event.
		return clMissionSystem.missionSlots.Where(s => clMissionDefs.missionDefinitions[s.missionID].missionEvent == aEvent).Max(s => s.executedAmount);
	}

	[Fact]
	public void Swiping_to_an_owned_ball_selects_it_for_the_menu_and_the_next_race()
	{
		string wData = Player(0, true);
		clSubShop wShop = OpenShop();
		// There are 25 cards, and the shop opens on card 0.
		Assert.Equal(25, wShop.swipeControl.blocks.Count);
		Assert.Equal(0, wShop.swipeControl.GetActiveIndex());
		Play.Run("swipe left", "wait 1");
		Assert.Equal(1, Profile.mGetShopIndex());
		Assert.True(Card(wShop, 1).pSelectedPivot.activeSelf);
		Assert.False(Card(wShop, 0).pSelectedPivot.activeSelf);
		// The label is 1-based: index 1 is shown as 2/25.
		Assert.Contains("ShopIndex: 2/25", Program.Show());
		// Dragging right from index 1 swipes back to index 0 and writes no image.
		DragFrom("NTF_BLOCK_ITEM_TOUCH", 200f);	// from the owned ball's card: a swipe, not a share
		Assert.Equal(0, wShop.swipeControl.GetActiveIndex());
		Assert.Empty(Directory.GetFiles(wData, "*.png"));
		Play.Run("swipe left", "wait 1");
		Play.Run("tap NTF_BACK_BTN_PRESSED", "wait 2");
		Assert.Equal(0, clMenuManager.GetInstance().activeSubMenuIndex);
		// The sprite index equals the ball index, both for the menu ball and for the race.
		Sprite wBall1 = clStoreAtlasContainer.instance.spritesArray[1];
		Assert.Same(wBall1, GameObject.Find("MenuBall").GetComponent<SpriteRenderer>().sprite);
		Play.Run("tap NTF_BTN_PLAY", "wait 3");
		Assert.Same(wBall1, clGameRefs.pPlayer.pScript.pRenderer.sprite);
		Play.Boot(wData);
		Assert.Equal(1, Profile.mGetShopIndex());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void A_locked_ball_is_shown_but_never_selected()
	{
		Player(0);
		clSubShop wShop = OpenShop();
		Play.Run("swipe left", "wait 1");
		Assert.Equal(1, wShop.swipeControl.GetActiveIndex());
		Assert.Contains("ShopIndex: 2/25", Program.Show());
		// The locked card becomes active, but the selected ball stays 0.
		Assert.Equal(0, Profile.mGetShopIndex());
		Assert.True(Card(wShop, 1).pLockedPivot.activeSelf);
		Assert.False(Card(wShop, 1).pSelectedPivot.activeSelf);
		// Two swipes right from index 1 end on index 0: there is no card before the first.
		Play.Run("swipe right", "wait 1", "swipe right", "wait 1");
		Assert.Equal(0, wShop.swipeControl.GetActiveIndex());
	}

	[Fact]
	public void Unlock_random_takes_100_tokens_and_owns_selects_and_shows_a_locked_ball()
	{
		string wData = Player(150);
		OpenShop();
		int wMissions = MissionProgress(MissionConsts.AcquireNewBall);
		Play.Run("tap NTF_BTN_UNLOCK_RANDOM", "wait 1");
		int wBall = Profile.mGetShopIndex();
		Assert.NotEqual(0, wBall);
		Assert.True(Profile.mGetShopPurchaseState(wBall));
		// 150 - 100 = 50.
		Assert.Equal(50, Profile.mGetShopTokens());
		string wView = Program.Show();
		Assert.Contains("Popup_6", wView);
		Assert.Contains("ShopCurrency: 50", wView);
		Assert.Same(clStoreAtlasContainer.instance.spritesArray[wBall], GameObject.Find("UnlockBall").GetComponent<SpriteRenderer>().sprite);
		// The AcquireNewBall mission advances by one.
		Assert.Equal(wMissions + 1, MissionProgress(MissionConsts.AcquireNewBall));
		Play.Boot(wData);
		Assert.Equal(wBall, Profile.mGetShopIndex());
		Assert.Equal(50, Profile.mGetShopTokens());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void Unlock_random_is_disabled_below_100_tokens_and_with_a_full_collection()
	{
		Player(99);
		OpenShop();
		// At 99 tokens the button is not listed, and tapping it changes no tokens and no ball.
		Assert.DoesNotContain("NTF_BTN_UNLOCK_RANDOM", Program.Show());
		Play.Run("tap NTF_BTN_UNLOCK_RANDOM", "wait 1");
		Assert.Equal(99, Profile.mGetShopTokens());
		Assert.False(Profile.mGetShopPurchaseState(1));

		string wData = Play.Boot();
		// This leaves only ball 1 locked, so a random unlock has nothing left to pick.
		for (int i = 2; i < clGameDefs.cNUMBER_PRODUCTS; i++) clSubShop.UnlockSpecificBallSilent(i);	// ball 1 comes with the like only
		Profile.mAddShopTokens(500);
		Profile.mSaveData();
		Play.Boot(wData);
		// With 500 tokens but nothing to unlock, the shop button keeps its normal scale of 1.
		Assert.Equal(1f, GameObject.Find("NTF_BTN_SHOP").transform.localScale.x, 3);
		clSubShop wShop = OpenShop();
		Assert.Equal(0, wShop.swipeControl.GetActiveIndex());
		Assert.DoesNotContain("NTF_BTN_UNLOCK_RANDOM", Program.Show());
		Play.Run("tap NTF_BTN_UNLOCK_RANDOM", "wait 1");
		Assert.Equal(500, Profile.mGetShopTokens());
		Assert.False(Profile.mGetShopPurchaseState(1));
	}

	[Fact]
	public void Remove_ads_fails_unpaid_and_succeeds_once_the_store_has_it_paid()
	{
		string wData = Player(0);
		OpenShop();
		Assert.True(AppodealStandIn.BannerVisible);
		Play.Run("tap NTF_BTN_NO_ADS", "wait 1");
		string wView = Program.Show();
		Assert.Contains("Popup_0", wView);
		Assert.Contains("Message: transaction\\nfailed!", wView);
		Assert.False(Profile.mGetNoAds());
		Play.Run("tap NTF_POPUP_BTN_OK", "wait 1");

		// The store now treats the no-ads product as paid, so the second tap succeeds.
		StoreStandIn.MarkPaid(clIAPManager.cPRODUCT_NOADS);
		Play.Run("tap NTF_BTN_NO_ADS", "wait 1");
		Assert.True(Profile.mGetNoAds());
		Assert.False(AppodealStandIn.BannerVisible);
		wView = Program.Show();
		Assert.DoesNotContain("NTF_BTN_NO_ADS", wView);
		// The success shows no error popup, and the no-ads button is gone.
		Assert.DoesNotContain("Popup_0", wView);
		Play.Boot(wData);
		Assert.True(Profile.mGetNoAds());
		Assert.False(AppodealStandIn.BannerVisible);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void Restore_finds_nothing_in_the_unpaid_store()
	{
		Player(0);
		// The restore handler is called directly on the shop.
		OpenShop().NTF_BTN_RESTORE_IAP();
		Play.Run("wait 1");
		// The doubled backslash matches a literal backslash-n, as show prints the message.
		Assert.Contains("Message: transactions \\nrestored!", Program.Show());
		Assert.False(Profile.mGetNoAds());
	}

	[Fact]
	public void Like_needs_a_connection_and_then_owns_ball_1_silently()
	{
		// Booted offline: the like shows the error popup and makes no Facebook call.
		Play.Boot(null, false);
		Play.Run("tap NTF_BTN_LIKE", "wait 1");
		Assert.Contains("Popup_0", Program.Show());
		Assert.False(Profile.mGetShopPurchaseState(1));
		Assert.DoesNotContain(AndroidStandIn.Calls, c => c.Contains("mCallFacebook"));

		Play.Boot();
		Play.Run("tap NTF_BTN_LIKE", "wait 1");
		Assert.Contains(AndroidStandIn.Calls, c => c.Contains("mCallFacebook"));
		Assert.True(Profile.mGetShopPurchaseState(1));
		// Ball 1 becomes owned, but the selected ball stays 0.
		Assert.Equal(0, Profile.mGetShopIndex());
		Assert.Contains("popups: none", Program.Show());

		// from the shop's locked ball-1 card: a drag only swipes; a tap waits, once, behind "please wait"
		Player(0);
		clSubShop wShop = OpenShop();
		Play.Run("swipe left", "wait 1");
		// Dragging 200 px left from card 1 only moves to card 2.
		DragFrom("NTF_BLOCK_ITEM_TOUCH", -200f);
		Assert.Equal(2, wShop.swipeControl.GetActiveIndex());
		Play.Run("swipe right", "wait 1", "tap NTF_BLOCK_ITEM_TOUCH", "wait 0.1");
		// Popup_3 is the waiting popup shown after the tap.
		Assert.Contains("popups: Popup_3", Program.Show());
		Play.Run("tap NTF_BLOCK_ITEM_TOUCH", "wait 2");
		// Single requires exactly one recorded Facebook call at this point, so the second tap made
		// during the wait adds none.
		Assert.Single(AndroidStandIn.Calls, c => c.Contains("mCallFacebook"));
		Assert.True(Profile.mGetShopPurchaseState(1));
		Assert.Contains("popups: none", Program.Show());
	}

	[Fact]
	public void Sharing_an_owned_ball_writes_a_png_and_sends_the_intent_but_not_from_the_first_card()
	{
		string wData = Player(0, true);
		OpenShop();
		Play.Run("tap NTF_SUB_SHOP_SHARE", "wait 1");
		// Sharing from card 0 writes no image.
		Assert.Empty(Directory.GetFiles(wData, "*.png"));
		Play.Run("swipe left", "wait 1", "tap NTF_SUB_SHOP_SHARE", "wait 1");
		string[] wPngs = Directory.GetFiles(wData, "*.png");
		Assert.Single(wPngs);
		// The share image is drawn with ball 1's sprite.
		Assert.Same(clStoreAtlasContainer.instance.spritesArray[1], clShareBuffer.instance.ball.sprite);
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(wPngs[0]).Take(4));
		Assert.Contains(AndroidStandIn.Calls, c => c.Contains("setAction(\"android.intent.action.SEND\")"));
		Assert.Contains(AndroidStandIn.Calls, c => c.Contains("startActivity"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void With_100_tokens_the_main_menu_highlights_the_shop_and_the_shop_seeks_a_locked_ball()
	{
		Player(100);
		// At 100 tokens the main-menu shop button is scaled above 1.1.
		Assert.True(GameObject.Find("NTF_BTN_SHOP").transform.localScale.x > 1.1f);
		clSubShop wShop = OpenShop();
		// The shop opens on index 2 (shown as 3/25), not on the locked index 1, while the selected
		// ball stays 0.
		Assert.Equal(2, wShop.swipeControl.GetActiveIndex());
		Assert.Contains("ShopIndex: 3/25", Program.Show());
		Assert.Equal(0, Profile.mGetShopIndex());
	}
}
