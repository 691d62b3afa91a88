/*
 * Wraps Unity IAP for one non-consumable product. Awake registers the product and starts
 * initialization, and OnInitialized keeps the controller and extensions that purchases and
 * restores need; until then both requests fail at once. A purchase parks its callback in
 * pPurchaseCallback, and ProcessPurchase or OnPurchaseFailed hands it one result and clears it. A
 * purchase that arrives with no pending callback is settled inside ProcessPurchase itself.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases through the store (Unity IAP). Results go to the caller's callback: 1 = success,
/// 2 = failure. A no-ads purchase found by a restore is written to the profile here, since the
/// restore callback only reports.
/// </summary>
public class clIAPManager : MonoBehaviour, IStoreListener
{
	#region Internal

	public const string cPRODUCT_NOADS = "noads";

	private const int cRESULT_SUCCESS = 1;
	private const int cRESULT_FAILED = 2;

	private IStoreController pController;
	private IExtensionProvider pExtensions;
	private Action<int> pPurchaseCallback;

	private void mPurchaseResult(int aResult)
	{
		// The field is cleared before the call, so a callback that starts another purchase keeps
		// its new callback, and a second result for the same request is dropped.
		Action<int> wCallback = pPurchaseCallback;
		pPurchaseCallback = null;
		if(wCallback != null) {
			wCallback(aResult);
		}
	}

	#endregion

	#region Purchases

	public void mPurchaseProduct(string aProduct, Action<int> aCallback)
	{
		if(pController == null) {
			aCallback(cRESULT_FAILED);
			return;
		}
		// Only one callback is held, so a second purchase started before the first reports
		// replaces it, and the first caller never hears back.
		pPurchaseCallback = aCallback;
		pController.InitiatePurchase(aProduct);
	}

	public void mRestoreTransactions(Action<int> aCallback)
	{
		if(pController == null) {
			aCallback(cRESULT_FAILED);
			return;
		}
		pExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(aResult => aCallback(aResult ? cRESULT_SUCCESS : cRESULT_FAILED));
	}

	#endregion

	#region IStoreListener

	public void OnInitialized(IStoreController aController, IExtensionProvider aExtensions)
	{
		pController = aController;
		pExtensions = aExtensions;
	}

	public void OnInitializeFailed(InitializationFailureReason aError)
	{
		Debug.Log("clIAPManager::OnInitializeFailed -> " + aError);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs aArgs)
	{
		// A pending callback gets success whatever the product id; with none pending, only the
		// no-ads product is saved. Complete tells the store the purchase is finished.
		if(pPurchaseCallback != null) {
			mPurchaseResult(cRESULT_SUCCESS);
		} else if(aArgs.purchasedProduct.definition.id == cPRODUCT_NOADS) {
			clGameRefs.pProfileManager.mSetNoAds();
			clGameRefs.pProfileManager.mSaveData();
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product aProduct, PurchaseFailureReason aReason)
	{
		Debug.Log("clIAPManager::OnPurchaseFailed -> " + aReason);
		mPurchaseResult(cRESULT_FAILED);
	}

	#endregion

	#region Unity

	private void Awake()
	{
		ConfigurationBuilder wBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		wBuilder.AddProduct(cPRODUCT_NOADS, ProductType.NonConsumable);
		UnityPurchasing.Initialize(this, wBuilder);
	}

	#endregion
}
