using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The player profile: tokens, owned and selected balls, best score, no-ads and rate flags and the
/// tutorial flag. Loaded in Awake (created with defaults on the first run) and written by mSaveData.
/// </summary>
public class clProfileManager : MonoBehaviour
{
	#region Internal

	private const int cDATA_VERSION = 1;
	private const string cDATA_FILENAME = "profile.dat";
	private const int cPRODUCT_DEFAULT = 0;
	private const int cPRODUCT_FIRST_FOR_PURCHASE = 2;	// ball 1 comes with the like

	private clProfileManagerDefs.stShop pShop;
	private clProfileManagerDefs.stScore pScore;
	private bool pNoAds;
	private int pRate;
	private bool pTutorial;
	private string pDataPath;

	/// <summary>
	/// First run: only the default ball, owned and selected; no tokens, no score; the tutorial on.
	/// </summary>
	private void mReset()
	{
		pShop.pTokens = 0;
		pShop.pProduct = new bool[clGameDefs.cNUMBER_PRODUCTS];
		pShop.pProduct[cPRODUCT_DEFAULT] = true;
		pShop.pIndex = cPRODUCT_DEFAULT;
		pScore = new clProfileManagerDefs.stScore();
		pNoAds = false;
		pRate = 0;
		pTutorial = true;
	}

	#endregion

	#region Shop

	public int mGetShopIndex()
	{
		return pShop.pIndex;
	}

	public void mSetShopIndex(int aIndex)
	{
		pShop.pIndex = aIndex;
	}

	public int mGetShopTokens()
	{
		return pShop.pTokens;
	}

	public void mAddShopTokens(int aTokens)
	{
		pShop.pTokens += aTokens;
	}

	public bool mGetShopPurchaseState(int aProduct)
	{
		return pShop.pProduct[aProduct];
	}

	/// <summary>
	/// True while any ball from cPRODUCT_FIRST_FOR_PURCHASE on is still locked.
	/// </summary>
	public bool mGetProductsAvailableForPurchase()
	{
		return Array.IndexOf(pShop.pProduct, false, cPRODUCT_FIRST_FOR_PURCHASE) >= 0;
	}

	/// <summary>
	/// A random locked ball from cPRODUCT_FIRST_FOR_PURCHASE on, or -1 when all of them are owned.
	/// </summary>
	public int mGetRandomProductForPurchase()
	{
		int wCount = 0;
		for(int i = cPRODUCT_FIRST_FOR_PURCHASE; i < pShop.pProduct.Length; i++) {
			if(!pShop.pProduct[i]) {
				wCount++;
			}
		}
		if(wCount == 0) {
			return -1;
		}
		int wPick = UnityEngine.Random.Range(0, wCount);
		for(int i = cPRODUCT_FIRST_FOR_PURCHASE; i < pShop.pProduct.Length; i++) {
			if(!pShop.pProduct[i]) {
				if(wPick == 0) {
					return i;
				}
				wPick--;
			}
		}
		return -1;
	}

	public clProfileManagerDefs.stShop mGetShopData()
	{
		return pShop;
	}

	public void mSetShopData(clProfileManagerDefs.stShop aShop)
	{
		pShop = aShop;
	}

	#endregion

	#region Score

	/// <summary>
	/// Records the race just ended; the best before it is kept as the previous best.
	/// </summary>
	public void mSetScore(int aScore)
	{
		pScore.pPrevious = pScore.pBest;
		pScore.pCurrent = aScore;
		pScore.pNewBest = aScore > pScore.pBest;
		if(pScore.pNewBest) {
			pScore.pBest = aScore;
		}
	}

	public void mGetScore(out int aPrevious, out int aCurrent, out int aBest, out bool aNewBest)
	{
		aPrevious = pScore.pPrevious;
		aCurrent = pScore.pCurrent;
		aBest = pScore.pBest;
		aNewBest = pScore.pNewBest;
	}

	public int mGetScoreBest()
	{
		return pScore.pBest;
	}

	#endregion

	#region Flags

	public bool mGetNoAds()
	{
		return pNoAds;
	}

	public void mSetNoAds()
	{
		pNoAds = true;
	}

	public void mSetRate(int aRate)
	{
		pRate = aRate;
	}

	public void mSetTutorial(bool aTutorial)
	{
		pTutorial = aTutorial;
	}

	#endregion

	#region Data

	/// <summary>
	/// Layout: version, tokens, selected ball, one owned flag per ball, best score, no-ads, rate,
	/// tutorial. A short or corrupt file leaves the fields read so far and defaults for the rest.
	/// </summary>
	private void mLoadData()
	{
		try {
			FileStream wFileStream = new FileStream(pDataPath, FileMode.Open);
			BinaryReader wBinaryReader = new BinaryReader(wFileStream);
			int wVersion = wBinaryReader.ReadInt32();
			pShop.pTokens = wBinaryReader.ReadInt32();
			pShop.pIndex = wBinaryReader.ReadInt32();
			for(int i = 0; i < clGameDefs.cNUMBER_PRODUCTS; i++) {
				pShop.pProduct[i] = wBinaryReader.ReadBoolean();
			}
			pScore.pBest = wBinaryReader.ReadInt32();
			pScore.pPrevious = pScore.pBest;
			pNoAds = wBinaryReader.ReadBoolean();
			pRate = wBinaryReader.ReadInt32();
			pTutorial = wBinaryReader.ReadBoolean();
			wBinaryReader.Close();
			wFileStream.Close();
		} catch(Exception wException) {
			Debug.Log("clProfileManager::mLoadData -> Exception: " + wException.ToString());
		}
	}

	public void mSaveData()
	{
		try {
			FileStream wFileStream = new FileStream(pDataPath, FileMode.Create);
			BinaryWriter wBinaryWriter = new BinaryWriter(wFileStream);
			wBinaryWriter.Write(cDATA_VERSION);
			wBinaryWriter.Write(pShop.pTokens);
			wBinaryWriter.Write(pShop.pIndex);
			for(int i = 0; i < clGameDefs.cNUMBER_PRODUCTS; i++) {
				wBinaryWriter.Write(pShop.pProduct[i]);
			}
			wBinaryWriter.Write(pScore.pBest);
			wBinaryWriter.Write(pNoAds);
			wBinaryWriter.Write(pRate);
			wBinaryWriter.Write(pTutorial);
			wBinaryWriter.Close();
			wFileStream.Close();
		} catch(Exception wException) {
			Debug.Log("clProfileManager::mSaveData -> Exception: " + wException.ToString());
		}
	}

	#endregion

	#region Unity

	private void Awake()
	{
		mReset();
		pDataPath = clAuxFunctions.mGetApplicationSavePath() + cDATA_FILENAME;
		if(File.Exists(pDataPath)) {
			mLoadData();
		} else {
			clSubGameOver.freeGiftOnFirstGameOverState = 0;
			mSaveData();
		}
	}

	#endregion
}
