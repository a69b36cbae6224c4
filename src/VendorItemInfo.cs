/*
 * Data record for one shop item; price is what Vendor.Buy compares with and deducts from coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class VendorItemInfo {
    public string itemKey;
    public string name;
    public string description;
    public int price;

    public VendorItemInfo(string itemKey, string name, string description, int price) {
        this.itemKey = itemKey;
        this.name = name;
        this.description = description;
        this.price = price;
    }
}
