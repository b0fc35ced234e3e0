/*
 * Shows the reward of the first VIP trophy in NewAtvice.VipTrophy and a collect button whose state
 * follows that trophy. A collected trophy shows its progress out of 30 with the button disabled.
 * An achieved trophy that is not yet collected enables the button. Any other trophy disables it
 * and shows a not-VIP label. Collect shows the loading indicator and sends a daily query with the
 * trophy name; OnCollect hides the indicator and, on success, marks the trophy collected, grants
 * currency rewards locally and redraws.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using ZallaDexLogin;
using ASM;

public class DailyVIPButt : MBehaviour
{
	public CheckinButt rewardSprite;

	public GameObject Btn;
	public UILabel ButtonTxt;
	
	private static string ON = "TabBtnOn";
	private static string OFF = "TabBtnOff_G";
	
	/// <summary>
	/// Set by Setup; once true, enabling the object no longer triggers Refresh.
	/// </summary>
	private bool isSetUp;
	
	public void Setup()
	{
		if(NewAtvice.VipTrophy[0].reward.rewardType== 0 && NewAtvice.VipTrophy[0].reward.rewardEnum == 0)
		{
			rewardSprite.qtyLabel.text =  NewAtvice.VipTrophy[0].reward.amount.ToString();
		} else
		{
			rewardSprite.qtyLabel.text =  NewAtvice.VipTrophy[0].reward.amount.ToString();
		}
		// A rewardType of 0 means a currency, named through CheckinTab.currencyString by
		// rewardEnum; any other type uses the reward's item name.
		if(NewAtvice.VipTrophy[0].reward.rewardType == 0)
		{
			rewardSprite.Setup(CheckinTab.currencyString[NewAtvice.VipTrophy[0].reward.rewardEnum], -1);
		} else
		{
			rewardSprite.Setup(NewAtvice.VipTrophy[0].reward.item, -1);
		}

		if(NewAtvice.VipTrophy[0].collected)
		{
			ButtonTxt.text = NewAtvice.VipTrophy[0].progress.ToString() + " / 30";
			
			// The OFF sprite and a disabled collider together make the button look and act
			// inactive.
			Btn.GetComponent<UISprite>().spriteName = OFF;
			Btn.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			if(NewAtvice.VipTrophy[0].achieved)
			{	
				ButtonTxt.text = TextLocalization.Language.text("collect");
				Btn.GetComponent<UISprite>().spriteName = ON;
				Btn.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				ButtonTxt.text = TextLocalization.Language.text("notVIP");
				Btn.GetComponent<UISprite>().spriteName = OFF;
				Btn.GetComponent<BoxCollider>().enabled = false;
			}
		}	
		
		isSetUp = true;
	}
	
	private void Refresh()
	{
		if(NewAtvice.VipTrophy[0].reward.rewardType == 0 && NewAtvice.VipTrophy[0].reward.rewardEnum == 0)
		{
			rewardSprite.qtyLabel.text =  NewAtvice.VipTrophy[0].reward.amount.ToString();
		} else
		{
			rewardSprite.qtyLabel.text =  NewAtvice.VipTrophy[0].reward.amount.ToString();
		}
		
		if(NewAtvice.VipTrophy[0].reward.rewardType == 0)
		{
			rewardSprite.Setup(CheckinTab.currencyString[NewAtvice.VipTrophy[0].reward.rewardEnum], -1);
		} else
		{
			rewardSprite.Setup(NewAtvice.VipTrophy[0].reward.item, -1);
		}
		
		if(NewAtvice.VipTrophy[0].collected)
		{
			ButtonTxt.text = NewAtvice.VipTrophy[0].progress.ToString() + " / 30";
			
			Btn.GetComponent<UISprite>().spriteName = OFF;
			Btn.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			if(NewAtvice.VipTrophy[0].achieved)
			{	
				ButtonTxt.text = TextLocalization.Language.text("collect");
				Btn.GetComponent<UISprite>().spriteName = ON;
				Btn.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				ButtonTxt.text = TextLocalization.Language.text("notVIP");
				Btn.GetComponent<UISprite>().spriteName = OFF;
				Btn.GetComponent<BoxCollider>().enabled = false;
			}
		}	
	}
	
	void OnEnable()
	{
		// Until Setup has run, every enable refreshes the view from the trophy data.
		if(!isSetUp)
			Refresh();
	}
	
	public void Collect()
	{
		Loading.Show();	
		
		GameServer.dailyQuery(NewAtvice.VipTrophy[0].TrophyName, OnCollect);
	}
	
	private void OnCollect(string error, string message)
	{
		Loading.Hide();	
		
		if(error == null)
		{
			// On success the "vip" count in GameServer.Achieve drops by one and the trophy is
			// marked collected before Refresh, so the button redraws as collected.
			GameServer.Achieve["vip"].AsDouble--;
			NewAtvice.VipTrophy[0].collected = true;
			Reward ach = NewAtvice.VipTrophy[0].reward;
			MasterAudio.PlaySoundAndForget("Get");
			if(ach.rewardType == 0)
			{
				// Only currency rewards are added to the local save here; item rewards only
				// produce the notice.
				P7ASave.earnCurrency((InGameCurrency)ach.rewardEnum, ach.amount);
				TextEffect.Notice(TextLocalization.Language.text("earn") + " " + ach.amount.ToString("N0") + " " + TextLocalization.Language.text(CheckinTab.currencyString[ach.rewardEnum]));
			} else
			{
				TextEffect.Notice(TextLocalization.Language.text("earn") + " " + TextLocalization.Language.text(ach.item));
			}
			
			Refresh();
		} else
		{
			// A failed query leaves the trophy untouched, so the button stays collectable.
			MasterAudio.PlaySoundAndForget("ClickFail");
			TextEffect.Notice(TextLocalization.Language.text("reportFail"));
		}
	}
}
