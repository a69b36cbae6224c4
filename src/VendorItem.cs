/*
 * Shop item that looks up its info by key at Start and, while a player stands in its trigger, asks
 * the global vendor to show that player's dialog and select it; leaving hides and clears it.
 */
using UnityEngine;

public class VendorItem : MonoBehaviour {

    public string itemKey;
    public VendorItemInfo itemInfo;

    private void Start() {
        // itemKey must match a VendorItemInfoManager case, which otherwise returns null.
        itemInfo = VendorItemInfoManager.GetItemInfo(itemKey);
    }

    private void OnTriggerStay2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            Player p = other.GetComponent<Player>();
            if (!p) {
                return;
            }
            Global.Instance.vendor.Display(this, p);
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            Player p = other.GetComponent<Player>();

            if (!p) {
                return;
            }

            Global.Instance.vendor.Hide(p);
        }
    }
}
