/*
 * Draws one row for the trophy at an index in NewAtvice.Trophy: localized description, reward icon
 * and amount, and a collect button in one of three states. Collect sends a trophy query by name.
 * OnCollect marks the entry collected, credits currency rewards, announces the reward and greys
 * out the button, or plays a fail sound and notice on error.
 */
using ZallaDexLogin;
using UnityEngine;

public class TrophyButt : MBehaviour {
	public CheckinButt rewardSprite;
	public UILabel desLabel;
	public UISprite collectButton;
	public UILabel collectLabel;
	
	int idx;
	string trophyName;
	
	static string ON = "TabBtnOn";
	static string OFF = "TabBtnOff_G";
	public void Setup(int trophyIdx)
	{
		idx = trophyIdx;
		trophyName = NewAtvice.Trophy [trophyIdx].TrophyName;
		desLabel.text = TextLocalization.Language.text (NewAtvice.Trophy [trophyIdx].TrophyName);

		if (NewAtvice.Trophy [trophyIdx].reward.rewardType == 0 && NewAtvice.Trophy [trophyIdx].reward.rewardEnum == 0) {
						rewardSprite.qtyLabel.text = NewAtvice.Trophy [trophyIdx].reward.amount.ToString ();
				} else {
			rewardSprite.qtyLabel.text = NewAtvice.Trophy [trophyIdx].reward.amount.ToString ();
				}

		// Reward type 0 is a currency looked up by rewardEnum in CheckinTab's tables; any other
		// type uses the item key.
		if (NewAtvice.Trophy [trophyIdx].reward.rewardType == 0) {
			NguiUtil.SetSprite(rewardSprite.itemSprite,CheckinTab.currencyMissionSprite[ NewAtvice.Trophy [trophyIdx].reward.rewardEnum ]);
			rewardSprite.Setup(CheckinTab.currencyString[ NewAtvice.Trophy [trophyIdx].reward.rewardEnum ],-1);
		}  else {
			NguiUtil.SetSprite(rewardSprite.itemSprite, CheckinTab.itemSpriteInfo[ NewAtvice.Trophy [trophyIdx].reward.item ]);
			rewardSprite.Setup(NewAtvice.Trophy [trophyIdx].reward.item,-1);
		} 
		
		// Collected rows are greyed and locked, achieved rows get the ON sprite and a live button,
		// and the rest show progress text with the button locked.
		if(NewAtvice.Trophy [trophyIdx].collected){
			collectLabel.text = TextLocalization.Language.text ("collected");
			collectButton.spriteName = OFF;
			collectButton.collider.enabled = false;
		}
		else if(NewAtvice.Trophy [trophyIdx].achieved){
			collectLabel.text = TextLocalization.Language.text ("collect");
			collectButton.spriteName = ON;
			collectButton.collider.enabled = true;
		}
		else{
			collectLabel.text = NewAtvice.Trophy [trophyIdx].progress;
			collectButton.spriteName = OFF;
			collectButton.collider.enabled = false;
		}
	}
	
	public void Collect ()
	{
		Loading.Show(false);
		
		GameServer.trophyQuery (trophyName, OnCollect);
	}
	
	void OnCollect (string error, string message)
	{
		Loading.Hide ();
		// Cleared on every reply, success or not.
		TrophyPanel.alerted = false;
		if (error == null) {
			NewAtvice.Trophy[idx].collected = true;
			Reward reward = NewAtvice.Trophy[idx].reward;
			if(reward.rewardType == 0){
				// Currencies other than rewardEnum 6 are credited through P7ASave; 6 is only
				// announced.
				if(reward.rewardEnum != 6)
					P7ASave.earnCurrency((InGameCurrency)reward.rewardEnum, reward.amount);
				TextEffect.Notice ( TextLocalization.Language.text ("earn") + ' ' + reward.amount.ToString ("N0") + ' ' + TextLocalization.Language.text ( CheckinTab.currencyString [reward.rewardEnum]) );
			}
			
			else{
				TextEffect.Notice(TextLocalization.Language.text("earn") + " " + TextLocalization.Language.text(reward.item));
			}

			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Get");

			collectLabel.text = TextLocalization.Language.text ("collected");
			collectButton.spriteName = OFF;
			collectButton.collider.enabled = false;

		} else {
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("ClickFail");
			TextEffect.Notice (TextLocalization.Language.text ("reportFail"));
		}
	}
	
}
