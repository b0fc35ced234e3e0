/*
 * Exchanges gems for coins through the game server when the button is released. The load screen
 * shows while the request runs, and local balances change only on success.
 */
using UnityEngine;

public class BuyCoinBut : MonoBehaviour {

    public int gemCost;
    [HideInInspector]
    public UISprite mySprite;
	public UILabel gemCosttext;
	static BuyCoinBut lastButt;

	// Use this for initialization
	public void Start () {
        mySprite = GetComponent<UISprite>();
		gemCosttext.text = gemCost.ToString();
	}
	
	public void OnTransactionCompleted(string error, string message)
	{
        LoadScreen.instance.Hide(0);
		if(error == null)
		{
			P7ASave.pay(new ItemCost(InGameCurrency.gem, gemCost));
			// message must hold the coin amount as an integer string, or int.Parse throws.
			P7ASave.earnCurrency(InGameCurrency.coin, int.Parse(message));
		}

	}

	public void OnPress(bool pressed)
	{
		if (!pressed)
		{
			lastButt = this;
            LoadScreen.Show(0);

            if (P7ASave.instance.gem < gemCost)
            {
                LoadScreen.instance.Hide(0);
            }
            else
            {
                ZallaDexLogin.GameServer.currencyExchange("gem", "coin", gemCost, OnTransactionCompleted);
            }
		}	
	}
}
