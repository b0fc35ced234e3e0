/*
 * Shows a localized price for one store SKU and starts its purchase on release; the check sprite
 * is visible only while the button is held.
 */
using UnityEngine;

public class BuyGemBut : MonoBehaviour {
    public string sku;
    public string priceString = "";
    public UILabel _get_sku;
    public UISprite check;
    
    [HideInInspector]
    public UISprite mySprite;

    static BuyGemBut lastButt;

    void Start()
    {
        mySprite = GetComponent<UISprite>();
        check.enabled = false;
        _get_sku.text = ZalladexIAP.IapController.instance.getPriceString(sku);

        string price = ZalladexIAP.IapController.instance.getPriceString(sku);

        // A price string of zero or one character leaves priceString at its previous value.
        if (price.Length > 1)
        {
            priceString = price;
        }
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            check.enabled = true;
        }
        else
        {
            lastButt = this;
            check.enabled = false;
            ZalladexIAP.IapController.instance.buy(sku);
        }
    }
}
