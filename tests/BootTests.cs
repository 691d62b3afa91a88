/*
 * Checks a boot through Play.Boot. It should reach the main menu (sub-menu 0) with the loader
 * reference cleared, set the game and IAP managers, and write profile.dat into the returned data
 * folder. An offline boot should reach the same menu once its wait ends, and a second boot from
 * the same folder should read back the saved tokens.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void Boot_runs_the_loader_steps_to_the_main_menu()
	{
		string wData = Play.Boot();
		Assert.Equal(0, clMenuManager.GetInstance().activeSubMenuIndex);
		Assert.Null(clGameRefs.pLoader);
		Assert.NotNull(clGameRefs.pGameManager);
		Assert.NotNull(clGameRefs.pIAPManager);
		Assert.Contains("NTF_BTN_PLAY", Program.Show());
		Assert.True(File.Exists(Path.Combine(wData, "profile.dat")));
		Assert.Empty(EngineHost.Exceptions);

		// offline the sign-in fails: the loader waits for its timeout, then loads to the main menu
		Play.Boot(null, false, 4);
		Assert.True(string.IsNullOrEmpty(clGameRefs.pLoader.pText.text));
		Play.Run("wait 11");
		Assert.Equal(0, clMenuManager.GetInstance().activeSubMenuIndex);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void A_second_boot_loads_the_saved_profile()
	{
		string wData = Play.Boot();
		clGameRefs.pProfileManager.mAddShopTokens(7);
		clGameRefs.pProfileManager.mSaveData();
		// Passing the first boot's folder makes this boot read the profile just saved, not a fresh
		// one.
		Play.Boot(wData);
		Assert.Equal(7, clGameRefs.pProfileManager.mGetShopTokens());
	}
}
