/*
 * Decides on each launch whether to fetch an image file; if so, it downloads it and reads store
 * links from its tail, one Update step per frame. Awake loads a small binary record (version, run
 * count, two URLs) or writes a fresh one. Start then sets Analize. The run count climbs once per
 * launch up to cSHOW_AT_RUN_DEFAULT. A launch that starts at that value downloads the image, reads
 * the links, resets the count to 0 and sets pCanShow.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class clNewsManager : MonoBehaviour {

	private const int cDATA_VERSION = 1;
	private const string cDATA_FILENAME = "newsfeed.dat";
	private const int cSHOW_AT_RUN_DEFAULT = 3;

	private const string cIMAGE_FILENAME = "newsfeed.jpg";
	private const string cURL = "http://www.calvora.com/newsfeed.jpg";
	private const int cIMAGE_SIZE = 512;

	private const int cRESULT_OK = 0;
	private const int cRESULT_NO_CONNECTION = 1;
	private const int cRESULT_USER_CANCEL = 2;
	private const int cRESULT_ERROR_MISC = 3;    

    private enum enPrgCtrl { Null, Analize, Idle, Download, Resolver, Show, Done }
	
	public class clData
	{
		public int pVersion;
		public int pRunCount;
		public string pItunesURL;
		public string pGoogleURL;

		public clData()
		{
			pVersion = cDATA_VERSION;
			pRunCount = 1;
			pItunesURL = string.Empty;
			pGoogleURL = string.Empty;
		}
	}

	private enPrgCtrl pPrgCtrl;
	private clData pData;
	private string pImagePath;
	private string pDataPath;
	private bool pCanShow;

	public string pStoreURL;

	private readonly DateTime cACTIVATE_DATE = new DateTime(2017, 4, 19);

	/// <summary>
	/// Coroutine: after the request finishes, it either reports cRESULT_ERROR_MISC or overwrites
	/// aSavePath with the bytes and reports cRESULT_OK.
	/// </summary>
	private IEnumerator mDownloadFile(string aURL, string aSavePath, Action<int> aCallback)
	{
		WWW fileRequest = new WWW(aURL);
		yield return fileRequest;
 
		if(!fileRequest.isDone || !string.IsNullOrEmpty(fileRequest.error)) {
			Debug.Log("NF: Error: " + fileRequest.error);
			aCallback(cRESULT_ERROR_MISC);
		} else if (fileRequest.isDone) {
			byte[] bytesToStore = fileRequest.bytes;
            FileStream wStream = new FileStream(aSavePath, FileMode.Create);
            wStream.Write(bytesToStore, 0, bytesToStore.Length);
            wStream.Flush();
            wStream.Close();
			aCallback(cRESULT_OK);
		}
	}

	public void mDownloadFileCallback(int aResult)
	{
		if(aResult == cRESULT_OK) {
			pPrgCtrl = enPrgCtrl.Resolver;
		} else {
			pPrgCtrl = enPrgCtrl.Done;
		}
	}

	private void mInitiate()
	{
		if(File.Exists(pDataPath)) {
			mLoadData();
		} else {
			mSaveData();
		}
	}

	/// <summary>
	/// Reads fields in the order mSaveData writes them, then replaces the stored version with
	/// cDATA_VERSION. An exception is logged and returns false.
	/// </summary>
	private bool mLoadData()
	{
		bool wReturn = false;
		try {
			FileStream wFileStream = new FileStream(pDataPath, FileMode.Open);
			BinaryReader wBinaryReader = new BinaryReader(wFileStream);
			if(wBinaryReader != null) {
				pData.pVersion = wBinaryReader.ReadInt32();
				pData.pRunCount = wBinaryReader.ReadInt32();
				pData.pItunesURL = wBinaryReader.ReadString();
				pData.pGoogleURL = wBinaryReader.ReadString();
				pData.pVersion = cDATA_VERSION;
				wReturn = true;
			}
			wBinaryReader.Close();
			wFileStream.Close();
		} catch(Exception wException) {
			Debug.Log("clNewsfeed::mLoadData -> Exception: " + wException.ToString());
		}
		return wReturn;
	}

	private bool mSaveData()
	{
		bool wReturn = false;
		try {
			FileStream wFileStream = new FileStream(pDataPath, FileMode.Create);
			BinaryWriter wBinaryWriter = new BinaryWriter(wFileStream);
			wBinaryWriter.Write(pData.pVersion);
			wBinaryWriter.Write(pData.pRunCount);
			wBinaryWriter.Write(pData.pItunesURL);
			wBinaryWriter.Write(pData.pGoogleURL);
			wBinaryWriter.Close();
			wFileStream.Close();
			wReturn = true;
		} catch(Exception wException) {
			Debug.Log("clNewsfeed::mSaveData -> Exception: " + wException.ToString());
		}
		return wReturn;
	}

	/// <summary>
	/// From a fresh record: launch one goes 1 to 2 and saves, launch two goes 2 to 3, and launch
	/// three starts at 3 and downloads. A failed download leaves 3 saved, so the next launch
	/// retries. Nothing happens before cACTIVATE_DATE or when mGetNoAds is true.
	/// </summary>
	private void mAnalize()
	{
		if(DateTime.Now < cACTIVATE_DATE) {
			pPrgCtrl = enPrgCtrl.Done;
			return;
		}
		if(clGameRefs.pProfileManager.mGetNoAds()) {
			pPrgCtrl = enPrgCtrl.Done;
			return;
		}
		if(pData.pRunCount == cSHOW_AT_RUN_DEFAULT) {
			pPrgCtrl = enPrgCtrl.Download;
		} else {
			pData.pRunCount++;
			if(pData.pRunCount > cSHOW_AT_RUN_DEFAULT) {
				pData.pRunCount = cSHOW_AT_RUN_DEFAULT;
			}
			mSaveData();
			pPrgCtrl = enPrgCtrl.Done;
		}
	}

	/// <summary>
	/// Seeks 130 bytes before the end and reads two length-prefixed strings into pItunesURL and
	/// pGoogleURL. A shorter file throws, is logged, and leaves pCanShow false; either way the
	/// state ends at Done.
	/// </summary>
	private void mResolver()
	{
		try {
            using FileStream wFileStream = new FileStream(pImagePath, FileMode.Open);
            using BinaryReader wBinaryReader = new BinaryReader(wFileStream);
            if (wBinaryReader != null) {
                wBinaryReader.BaseStream.Position = wFileStream.Length - 130;
                pData.pItunesURL = wBinaryReader.ReadString().Trim();
                pData.pGoogleURL = wBinaryReader.ReadString().Trim();
				pData.pRunCount = 0;
            }
          	wBinaryReader.Close();
			wFileStream.Close();
			mSaveData();
			pCanShow = true;
		} catch(Exception wException) {
			Debug.Log("clNewsfeed::mLoadData -> Exception: " + wException.ToString());
		}
		pPrgCtrl = enPrgCtrl.Done;
	}

	public bool mItsDone()
	{
		return(pPrgCtrl == enPrgCtrl.Done);
	}

	/// <summary>
	/// Needs the image on disk and a non-empty pGoogleURL that differs from
	/// clGameDefs.cRATE_APP_URL_ADR; on success pStoreURL is set.
	/// </summary>
	public bool mCanShow()
	{
		if(!pCanShow || clGameRefs.pProfileManager.mGetNoAds())
			return false;
		if(File.Exists(pImagePath) && !string.IsNullOrEmpty(pData.pGoogleURL)
				&& string.CompareOrdinal(pData.pGoogleURL, clGameDefs.cRATE_APP_URL_ADR) != 0){
			pStoreURL = pData.pGoogleURL;
			return true;
		}
		return false;		
	}

	// - Métodos Unity de Ciclo de Vida

	private void Awake()
	{
		pData = new clData();
		pDataPath = clAuxFunctions.mGetApplicationSavePath() + cDATA_FILENAME;
		mInitiate();
	}

	private void Start()
	{
		pImagePath = clAuxFunctions.mGetApplicationSavePath() + cIMAGE_FILENAME;
		pPrgCtrl = enPrgCtrl.Analize;
	}

	private void Update()
	{
		switch(pPrgCtrl) {
			case enPrgCtrl.Analize:
				mAnalize();
				break;
			case enPrgCtrl.Download:
				// Set to Idle first so the coroutine starts only once; its callback moves the
				// state on.
				pPrgCtrl = enPrgCtrl.Idle;
				StartCoroutine(mDownloadFile(cURL, pImagePath, mDownloadFileCallback));
				break;
			case enPrgCtrl.Idle:
				break;
			case enPrgCtrl.Resolver:
				mResolver();
				break;
			default:
				break;
		}
	}    
}
