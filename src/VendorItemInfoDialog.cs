/*
 * Fills the dialog's three text fields from one item's info, converting price to text.
 */
using UnityEngine;
using UnityEngine.UI;

public class VendorItemInfoDialog : MonoBehaviour {

    public Text itemName;
    public Text description;
    public Text price;

    public void Refresh(VendorItemInfo info) {
        itemName.text = info.name;
        description.text = info.description;
        price.text = info.price.ToString();
    }
}
