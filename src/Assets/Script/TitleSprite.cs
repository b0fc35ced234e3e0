/*
 * Shows one title icon with its background sprite from MjConfig. Both are drawn grey when
 * GameServer.ItemList holds null for the title, and white otherwise. Pressing it shows the
 * localized title text as a tooltip.
 */
using ZallaDexLogin;
using UnityEngine;

public class TitleSprite : MBehaviour {
	public UISprite back;
	public UISprite sprite;
	private string title;
	
	public void Setup(string _title)
	{
		title = _title;
		sprite.spriteName = title;
		back.spriteName = MjConfig.Instance.titleBack[title];
		if(GameServer.ItemList[title]==null) {
			sprite.color = Color.gray;
			back.color = Color.gray;
		} else {
			sprite.color = Color.white;
			back.color = Color.white;
		}
	}
	
	void OnPress(bool pressed){
		if (pressed) {
				UITooltip.Show (TextLocalization.Language.text (title));
		}
	}
}
