using UnityEngine;

/// <summary>
/// Records of the player profile kept by clProfileManager.
/// </summary>
public class clProfileManagerDefs
{
	/// <summary>
	/// Handed out as a copy, but pProduct is shared with the profile, so writes to it reach the
	/// profile even before mSetShopData.
	/// </summary>
	public struct stShop
	{
		public int pTokens;
		/// <summary>
		/// One owned flag per ball, clGameDefs.cNUMBER_PRODUCTS long.
		/// </summary>
		public bool[] pProduct;
		/// <summary>
		/// The selected ball.
		/// </summary>
		public int pIndex;
	}

	/// <summary>
	/// pBest is saved; the rest describes the last race.
	/// </summary>
	public struct stScore
	{
		public int pPrevious;
		public int pCurrent;
		public int pBest;
		public bool pNewBest;
	}
}
