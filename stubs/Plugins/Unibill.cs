// Stand-in for the Unibill in-app billing library: it lists the products of the inventory
// resource and answers every purchase unpaid, unless a test accepts the next one.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public enum UnibillState { Ready, NoInventory }

public enum UnibillError { PurchaseNotPaid }

public class PurchasableItem {
    public string Id { get; private set; }

    public PurchasableItem(string id) {
        Id = id;
    }
}

public class PurchaseEvent {
    public PurchasableItem PurchasedItem { get; private set; }

    public PurchaseEvent(PurchasableItem item) {
        PurchasedItem = item;
    }
}

public static class Unibiller {
    public static event Action<UnibillState> onBillerReady;
    public static event Action<bool> onTransactionsRestored;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

    public static bool Initialised { get; private set; }
    public static PurchasableItem[] AllPurchasableItems { get; private set; }
    public static UnibillError[] Errors { get; private set; } = new UnibillError[0];

    static bool acceptNext;

    // The test hook: the next purchase is paid. Nothing in the game calls it.
    public static void AcceptNextPurchase() {
        acceptNext = true;
    }

    // The inventory is {"items": [{"id": "..."}, ...]}, listed in file order.
    public static void Initialise() {
        TextAsset inventory = Resources.Load("unibillInventory.json") as TextAsset;
        if (inventory == null) {
            onBillerReady?.Invoke(UnibillState.NoInventory);
            return;
        }
        List<PurchasableItem> items = new List<PurchasableItem>();
        using (JsonDocument doc = JsonDocument.Parse(inventory.text)) {
            foreach (JsonElement item in doc.RootElement.GetProperty("items").EnumerateArray())
                items.Add(new PurchasableItem(item.GetProperty("id").GetString()));
        }
        AllPurchasableItems = items.ToArray();
        Initialised = true;
        onBillerReady?.Invoke(UnibillState.Ready);
    }

    public static void initiatePurchase(PurchasableItem item, string developerPayload) {
        if (acceptNext) {
            acceptNext = false;
            Errors = new UnibillError[0];
            onPurchaseCompleteEvent?.Invoke(new PurchaseEvent(item));
        } else {
            Errors = new UnibillError[] { UnibillError.PurchaseNotPaid };
            onPurchaseFailed?.Invoke(item);
        }
    }
}
