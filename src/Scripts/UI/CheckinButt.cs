/*
 * Shows one reward. A currency name takes its mission sprite, and any other item takes its catalog
 * sprite, so an item missing from the catalog throws. A negative quantity leaves the label as it
 * was.
 */
using UnityEngine;
using System;

public class CheckinButt : MonoBehaviour {

	public UISprite itemSprite;
	public UILabel qtyLabel;

	public void Setup(string item, int qty){
		int c = Array.IndexOf(CheckinTab.currencyString, item);
		NguiUtil.SetSprite(itemSprite, c >= 0 ? CheckinTab.currencyMissionSprite[c] : CheckinTab.itemSpriteInfo[item]);
		if(qty >= 0)
			qtyLabel.text = qty.ToString();
	}
}
