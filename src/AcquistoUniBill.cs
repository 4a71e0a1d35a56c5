/*
 * Wraps Unibill purchasing behind static calls. Inizializza subscribes handlers to Unibiller
 * events and caches the purchasable items. acquista stores a success and an error callback, then
 * starts a purchase by item index. Completion calls the stored success callback; failure logs each
 * Unibill error and then calls the error callback. The callbacks are shared static fields, so each
 * acquista call replaces the ones from the call before.
 */
using UnityEngine;

public class AcquistoUniBill {

	static delegatoAcquisto ok;
	static delegatoAcquisto error;

	private static PurchasableItem[] items = null;

	public static void Inizializza() {
		if (!Unibiller.Initialised) {
			// Initialisation stops here, with an error logged, if the inventory resource cannot be
			// loaded.
			if (Resources.Load("unibillInventory.json")==null) {
				UnityEngine.Debug.LogError("You must define your purchasable inventory within the inventory editor!");
				return;
			}
			Unibiller.onBillerReady+=onBillerReady;
			Unibiller.onTransactionsRestored+=onTransactionsRestored;
			Unibiller.onPurchaseCancelled+=onCancelled;
			Unibiller.onPurchaseFailed +=onFailed;
			Unibiller.onPurchaseCompleteEvent+=onPurchased;
			Unibiller.Initialise();
			items = Unibiller.AllPurchasableItems;
		}
	}

	public static void acquista(int indiceItem, delegatoAcquisto _ok, delegatoAcquisto _error) {
		if(!Unibiller.Initialised) {
			Inizializza();
		}
		ok=_ok;
		error=_error;
		Unibiller.initiatePurchase(items[indiceItem],string.Empty);
	}

	static void onBillerReady(UnibillState state) {

	}
	
    static void onTransactionsRestored (bool success) {
    }
 
    static void onPurchased (PurchaseEvent e) {
        if(ok!=null) {
			ok();
		}
    }
 
    static void onCancelled (PurchasableItem item) {
		Debug.Log("Purchase cancelled: "+item.Id);
    }
    
	static void onFailed (PurchasableItem item) {
		Debug.Log("Purchase failed: "+item.Id+"  errori:"+Unibiller.Errors.Length);
		foreach(UnibillError er in Unibiller.Errors) {
			Debug.Log(er.ToString());
		}
		if(error!=null) {
			error();
		}
    }
 
}
