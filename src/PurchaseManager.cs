/*
 * Connects the scene to Unibill in-app billing. Start subscribes to the ready, completed and
 * failed events and then initialises the biller; InitPurchase and RestorePurchases pass requests
 * on to it. A completed "removeAds" purchase that carries a receipt sets the saved ads-removed
 * option and reinitialises the current panel so the change shows at once.
 */
using UnityEngine;

public class PurchaseManager : MonoBehaviour 
{ 
    /// <summary>
    /// Found with FindObjectOfType on first access and then cached; it stays null while no
    /// PurchaseManager is in the scene.
    /// </summary>
    public static PurchaseManager Instance {
        get {
            if(_instance == null) _instance = FindObjectOfType<PurchaseManager>();
            return _instance;
        }
    }
    private static PurchaseManager _instance = null;

	void Start () {

		// Listen to billing events
		Unibiller.onBillerReady += onInitialised;
		Unibiller.onPurchaseCompleteEvent += purchaseCompleted;
		Unibiller.onPurchaseFailed += purchaseFailed;
        Unibiller.Initialise(null);
	}
	
	void Update () {
		
	}


    /// <summary>
    /// Any product with a purchase count above zero counts as owned. No purchase is started and the
    /// ads-removed flag is set, whichever product id was passed.
    /// </summary>
    public void InitPurchase(string productId)
    {
        // already bought?
        if(Unibiller.GetPurchaseCount(productId)>0)
        {
			SWDebug.Log("you already purchased:"+productId);
            provideAdsRemoved();
            return;
        }
		SWDebug.Log("UnibillWrapper: Init Purchase:"+productId);
        Unibiller.initiatePurchase(productId,string.Empty);
    }

    public void RestorePurchases(){
        Unibiller.restoreTransactions();
    }

    private void provideAdsRemoved()
    {
		ProfileManager.Options.AdsRemoved = true;
		if(Panel.currentPanel!=null)
			Panel.currentPanel.InitPanel();

    }

    private void onInitialised(UnibillState result)
    {
		Debug.Log("UNIBILL INIT: " + result);
    }

	private void purchaseCompleted(Unibill.PurchaseEvent purchaseEvent) {
		
        SWDebug.Log("UnibillWrapper: purchase completed!");
		PurchasableItem purchasedItem = purchaseEvent.PurchasedItem;
        // Verify you have a receipt for the purchase.
		if (purchasedItem.receipt != null) {
            // Completed purchases of other ids have no effect here.
            if(purchasedItem.Id.Equals("removeAds")){
                provideAdsRemoved();
            }
		} else {
			Debug.LogError("ERROR: NO RECEIPT!");
		}
	}
	
	private void purchaseFailed(Unibill.PurchaseFailedEvent purchaseFailedEvent) {

		PurchasableItem purchasedItem = purchaseFailedEvent.PurchasedItem;
		// Failures are only logged; nothing is granted or retried.
		if(purchaseFailedEvent.Reason == Unibill.PurchaseFailureReason.USER_CANCELLED)
			SWDebug.Log("UNIBILL PURCHASE CANCELLED: " + purchasedItem.name);
		else
			SWDebug.Log("UNIBILL PURCHASE FAILED: " + purchasedItem.name);
	}

}
