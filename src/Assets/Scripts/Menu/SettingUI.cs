/*
 * Drives the settings panel by wiring each round button's press and release through NGUI's
 * UIEventListener, then either opening a feature panel or showing an offline confirmation on
 * release. Most feature buttons share one pattern. Press swaps the sprite to "CircleBtnS" and
 * plays "Click". Release restores "CircleBtn" and checks GameStates.m_Network; when online it
 * marks the menu open, activates the target panel, calls the ads controller and hides this panel
 * with Close. Slider values and the chosen language live in SystemSettings.SettingData.instance
 * and are persisted with P7ASave.save. OnEnable refreshes the sliders, the announcement button and
 * the play-count locks each time the panel appears.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using TextLocalization;

public class SettingUI : MonoBehaviour 
{
	public UISprite m_CloseBtn;
	public UISprite m_InformationBtn;
	public UISprite m_FriendBtn;
	public UISprite m_GuildBtn;
	public UISprite m_RankBtn;
	public UISprite m_DailyMissionBtn;
	public UISprite m_TrophyMissionBtn;
	public UISprite m_ShopBtn;
	public UISprite m_ServiceBtn;
	public UISprite m_OfficialBtn;
	public UISprite m_AnnouncemBtn;
	public UISprite m_FreeGemBtn;
	public UISprite m_ScoreBtn;
	public UISprite m_MailBtn;
	public UISprite m_CheckinBtn;

	public GameObject m_ProfilePanel;
	public GameObject m_OfficialPanel;
	public GameObject m_BugReportPanel;
	public GameObject m_MailPanel;
	public GameObject m_ShopPanel;
	public GameObject m_DailyPanel;
	public GameObject m_TrophyPanel;
	public GameObject m_FriendPanel;
	public GameObject m_GuildPanel;
	public GameObject m_RankPanel;
	public GameObject m_CheckinPanel;

	/// <summary>
	/// Filled from SettingData in OnEnable and read back in SetOther; their values are stored
	/// unchanged as move speed, effect volume and music volume.
	/// </summary>
	public UISlider m_SpeedValue;
	public UISlider m_SoundValue;
	public UISlider m_MusicValue;

	public UISprite m_LangBtn;

	/// <summary>
	/// Lock overlays toggled in OnEnable. The daily lock shows while PlayCount is below 3 and the
	/// trophy lock while it is below 1, matching the early returns in OnClickDaily and
	/// OnClickTrophy.
	/// </summary>
	public GameObject m_DailyLock;
	public GameObject m_TrophyLock;

	/// <summary>
	/// Language codes that OnClickLang cycles through in this order; a code's position decides
	/// which one comes next, and the last wraps to the first.
	/// </summary>
	private List<string> languages = new List<string>{"zh-tw", "en", "jp"};

	/// <summary>
	/// Registers handlers once. Each receives true on press and false on release, and every handler
	/// here acts only on release.
	/// </summary>
	void Start () 
	{
		UIEventListener.Get(m_CloseBtn.gameObject).onPress = OnClickBack;
		UIEventListener.Get(m_InformationBtn.gameObject).onPress = OnClickInfor;
		UIEventListener.Get(m_FriendBtn.gameObject).onPress = OnClickFriend;
		UIEventListener.Get(m_GuildBtn.gameObject).onPress = OnClickGuild;
		UIEventListener.Get(m_RankBtn.gameObject).onPress = OnClickRank;
		UIEventListener.Get(m_DailyMissionBtn.gameObject).onPress = OnClickDaily;
		UIEventListener.Get(m_TrophyMissionBtn.gameObject).onPress = OnClickTrophy;
		UIEventListener.Get(m_ShopBtn.gameObject).onPress = OnClickShop;
		UIEventListener.Get(m_ServiceBtn.gameObject).onPress = OnClickService;
		UIEventListener.Get(m_OfficialBtn.gameObject).onPress = OnClickOfficial;
		UIEventListener.Get(m_AnnouncemBtn.gameObject).onPress = OnClickAnnouncem;
		UIEventListener.Get(m_FreeGemBtn.gameObject).onPress = OnClickFreeGem;
		UIEventListener.Get(m_ScoreBtn.gameObject).onPress = OnClickScore;
		UIEventListener.Get(m_MailBtn.gameObject).onPress = OnClickMail;
		UIEventListener.Get(m_CheckinBtn.gameObject).onPress = OnClickCheckin;
		UIEventListener.Get(m_LangBtn.gameObject).onPress = OnClickLang;
	}

	/// <summary>
	/// Closing resets the shared menu state to Close before hiding. The feature buttons instead
	/// leave it Open because another panel takes over.
	/// </summary>
	private void OnClickBack(GameObject go, bool state)
	{
		if(state)
		{
			m_CloseBtn.spriteName = "CircleBtnS";
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			m_CloseBtn.spriteName = "CircleBtn";
			GameStates.m_Menu = GameStates.MenuState.Close;
			Close ();
		}
	}

	private void OnClickFreeGem(GameObject go, bool state)
	{
		if(state)
		{
			m_FreeGemBtn.spriteName = "CircleBtnS";
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			m_FreeGemBtn.spriteName = "CircleBtn";
			if(GameStates.m_Network == GameStates.Network.Off)
			{
				// Offline, the confirmation offers ReLogin, which restarts the save only if the
				// player confirms.
				ConfirmationWindow.Create(TextLocalization.Language.text("offlineFeatures"), ReLogin);
			}
			else
			{
				GameStates.m_Menu = GameStates.MenuState.Open;
			}
		}
	}

	private void OnClickScore(GameObject go, bool state)
	{
		if(state)
		{
			m_ScoreBtn.spriteName = "CircleBtnS";
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			m_ScoreBtn.spriteName = "CircleBtn";
			if(GameStates.m_Network == GameStates.Network.Off)
			{
				ConfirmationWindow.Create(TextLocalization.Language.text("offlineFeatures"), ReLogin);
			}
			else
			{
				GameStates.m_Menu = GameStates.MenuState.Open;
			}
		}
	}

	private void OnClickAnnouncem(GameObject go, bool state)
	{
		if(state)
		{
			m_AnnouncemBtn.spriteName = "CircleBtnS";
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			m_AnnouncemBtn.spriteName = "CircleBtn";

			if(GameStates.m_Network == GameStates.Network.Off)
			{
				ConfirmationWindow.Create(TextLocalization.Language.text("offlineFeatures"), ReLogin);
			}
			else
			{
				GameStates.m_Menu = GameStates.MenuState.Open;
			}
		}
	}

	private void OnClickOfficial(GameObject go, bool state)
	{
		if(state)
		{
			m_OfficialBtn.spriteName = "CircleBtnS";
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			m_OfficialBtn.spriteName = "CircleBtn";

			if(GameStates.m_Network == GameStates.Network.Off)
			{
				ConfirmationWindow.Create(TextLocalization.Language.text("offlineFeatures"), ReLogin);
			}
			else
			{
				GameStates.m_Menu = GameStates.MenuState.Open;
				m_OfficialPanel.SetActive(true);
				// The ad call comes after the target panel is activated and before Close hides
				// this panel; every panel-opening handler in this class uses that order.
				ZallaDexAds.AdsController.SyviRixShowADS();
				Close();
			}
		}
	}

	private void OnClickService(GameObject go, bool state)
	{
		if(state)
		{
			m_ServiceBtn.spriteName = "CircleBtnS";
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			m_ServiceBtn.spriteName = "CircleBtn";

			if(GameStates.m_Network == GameStates.Network.Off)
			{
				ConfirmationWindow.Create(TextLocalization.Language.text("offlineFeatures"), ReLogin);
			}
			else
			{
				GameStates.m_Menu = GameStates.MenuState.Open;
				m_BugReportPanel.SetActive(true);
				ZallaDexAds.AdsController.SyviRixShowADS();
				Close();
			}

		}
	}

	private void OnClickShop(GameObject go, bool state)
	{
		if(state)
		{
			m_ShopBtn.spriteName = "CircleBtnS";
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			m_ShopBtn.spriteName = "CircleBtn";

			if(GameStates.m_Network == GameStates.Network.Off)
			{
				ConfirmationWindow.Create(TextLocalization.Language.text("offlineFeatures"), ReLogin);
			}
			else
			{
				GameStates.m_Menu = GameStates.MenuState.Open;
				m_ShopPanel.SetActive(true);
				ZallaDexAds.AdsController.SyviRixShowADS();
				Close();
			}
	
		}
	}

	private void OnClickTrophy(GameObject go, bool state)
	{
		// The guard runs before the press branch, so below one play the button gives no sprite
		// change and no sound; OnEnable shows m_TrophyLock in the same case.
		if(P7ASave.instance.PlayCount < 1)
			return;
		
		if(state)
		{
			m_TrophyMissionBtn.spriteName = "CircleBtnS";
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			m_TrophyMissionBtn.spriteName = "CircleBtn";
			
			if(GameStates.m_Network == GameStates.Network.Off)
			{
				ConfirmationWindow.Create(TextLocalization.Language.text("offlineFeatures"), ReLogin);
			}
			else
			{
				GameStates.m_Menu = GameStates.MenuState.Open;
				NewAtvice.OpenTrophy();
				m_TrophyPanel.SetActive(true);
				ZallaDexAds.AdsController.SyviRixShowADS();
				Close();
			}	
		}
	}

	private void OnClickDaily(GameObject go, bool state)
	{
		// Same gate as the trophy button but needing three plays. With PlayCount 2 both press and
		// release are ignored entirely.
		if(P7ASave.instance.PlayCount < 3)
			return;
		
		if(state)
		{
			m_DailyMissionBtn.spriteName = "CircleBtnS";
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			m_DailyMissionBtn.spriteName = "CircleBtn";

			if(GameStates.m_Network == GameStates.Network.Off)
			{
				ConfirmationWindow.Create(TextLocalization.Language.text("offlineFeatures"), ReLogin);
			}
			else
			{
				GameStates.m_Menu = GameStates.MenuState.Open;
				NewAtvice.OpenDaily();
				m_DailyPanel.SetActive(true);
				ZallaDexAds.AdsController.SyviRixShowADS();
				Close();
			}
		}
	}

	private void OnClickRank(GameObject go, bool state)
	{
		if(state)
		{
			m_RankBtn.spriteName = "CircleBtnS";
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			m_RankBtn.spriteName = "CircleBtn";

			if(GameStates.m_Network == GameStates.Network.Off)
			{
				ConfirmationWindow.Create(TextLocalization.Language.text("offlineFeatures"), ReLogin);
			}
			else
			{
				GameStates.m_Menu = GameStates.MenuState.Open;
				m_RankPanel.SetActive(true);
				ZallaDexAds.AdsController.SyviRixShowADS();
				Close();
			}
		}
	}

	private void OnClickGuild(GameObject go, bool state)
	{
		if(state)
		{
			m_GuildBtn.spriteName = "CircleBtnS";
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			m_GuildBtn.spriteName = "CircleBtn";

			if(GameStates.m_Network == GameStates.Network.Off)
			{
				ConfirmationWindow.Create(TextLocalization.Language.text("offlineFeatures"), ReLogin);
			}
			else
			{
				GameStates.m_Menu = GameStates.MenuState.Open;
				m_GuildPanel.SetActive(true);
				ZallaDexAds.AdsController.SyviRixShowADS();
				Close();
			}
		}
	}

	private void OnClickFriend(GameObject go, bool state)
	{
		if(state)
		{
			m_FriendBtn.spriteName = "CircleBtnS";
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			m_FriendBtn.spriteName = "CircleBtn";

			if(GameStates.m_Network == GameStates.Network.Off)
			{
				ConfirmationWindow.Create(TextLocalization.Language.text("offlineFeatures"), ReLogin);
			}
			else
			{
				GameStates.m_Menu = GameStates.MenuState.Open;
				m_FriendPanel.SetActive(true);
				ZallaDexAds.AdsController.SyviRixShowADS();
				Close();
			}

		}
	}

	private void OnClickInfor(GameObject go, bool state)
	{
		if(state)
		{
			m_InformationBtn.spriteName = "CircleBtnS";
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			m_InformationBtn.spriteName = "CircleBtn";

			if(GameStates.m_Network == GameStates.Network.Off)
			{
				ConfirmationWindow.Create(TextLocalization.Language.text("offlineFeatures"), ReLogin);
			}
			else
			{
				GameStates.m_Menu = GameStates.MenuState.Open;
				m_ProfilePanel.SetActive(true);
				ZallaDexAds.AdsController.SyviRixShowADS();
				Close();
			}
		}
	}

	private void OnClickCheckin(GameObject go, bool state)
	{
		if(state)
		{
			m_CheckinBtn.spriteName = "CircleBtnS";
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			m_CheckinBtn.spriteName = "CircleBtn";

			if(GameStates.m_Network == GameStates.Network.Off)
			{
				ConfirmationWindow.Create(TextLocalization.Language.text("offlineFeatures"), ReLogin);
			}
			else
			{
				GameStates.m_Menu = GameStates.MenuState.Open;
				m_CheckinPanel.SetActive(true);
				ZallaDexAds.AdsController.SyviRixShowADS();
				Close();
			}
		}
	}

	private void OnClickMail(GameObject go, bool state)
	{
		if(state)
		{
			m_MailBtn.spriteName = "CircleBtnS";
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			m_MailBtn.spriteName = "CircleBtn";

			if(GameStates.m_Network == GameStates.Network.Off)
			{
				ConfirmationWindow.Create(TextLocalization.Language.text("offlineFeatures"), ReLogin);
			}
			else
			{
				GameStates.m_Menu = GameStates.MenuState.Open;
				m_MailPanel.SetActive(true);
				NewMail.OnMialOpen();
				ZallaDexAds.AdsController.SyviRixShowADS();
				Close();
			}

		}
	}

	/// <summary>
	/// Callback for the offline confirmation window. Only a true answer calls Restart; a false
	/// answer changes nothing.
	/// </summary>
	private void ReLogin(bool value)
	{
		if (value == true)
		{
			P7ASave.instance.Restart();
			return;
		}
	}

	/// <summary>
	/// Copies the three sliders into SettingData, applies the volumes through
	/// SoundSettings.updateVolume and then saves. Nothing in this class calls it, so slider edits
	/// take effect and persist only when it runs.
	/// </summary>
	public void SetOther()
	{
		SystemSettings.SettingData.instance.movespeed = m_SpeedValue.value;
		SystemSettings.SettingData.instance.sfxVolume = m_SoundValue.value;
		SystemSettings.SettingData.instance.musicVolume = m_MusicValue.value;
		SystemSettings.SoundSettings.updateVolume ();
		P7ASave.save ();
	}

	private void OnClickLang(GameObject go, bool state)
	{
		if(state)
		{
			MasterAudio.PlaySoundAndForget("Click");
			m_LangBtn.spriteName = "CircleBtnS";
		}
		else
		{
			m_LangBtn.spriteName = "CircleBtn";
			// If the stored language is not one of the three codes, release does nothing beyond
			// restoring the sprite.
			if(languages.Contains(SystemSettings.SettingData.instance.language))
			{
				int index = languages.FindIndex(x=>x == SystemSettings.SettingData.instance.language);
				// Moves to the next code and wraps. From "jp" at index 2 the index becomes 3,
				// fails the bound and resets to 0, giving "zh-tw"; from "en" at 1 it becomes 2,
				// giving "jp".
				index += 1;
				if(index >= languages.Count || index > 2)
				{
					index = 0;
				}
				SystemSettings.SettingData.instance.language = languages[index];

				// Offline, only the local setting changes. Online, the server is sent the new code
				// and the language text is requested, and OnLanguageLoaded handles the reply.
				if(GameStates.m_Network == GameStates.Network.On)
				{
					ZallaDexLogin.GameServer.SetLang(SystemSettings.SettingData.instance.language);
					ZallaDexLogin.GameServer.getLanguage(OnLanguageLoaded);
				}
				// Saving runs whatever the network state, so the new code persists even if the
				// server request fails.
				P7ASave.save ();
			}
		}
	}

	/// <summary>
	/// Only when error is null is the returned text merged into TextLocalization and
	/// onLanguageUpdate invoked. On error the previous texts stay and no listener runs.
	/// </summary>
	private void OnLanguageLoaded (string error, string message)
	{
		if (error == null)
		{
			TextLocalization.Language.appendLanguage(message);
			if (SystemSettings.SettingData.instance.onLanguageUpdate != null)
			{
				SystemSettings.SettingData.instance.onLanguageUpdate();
			}
		}
	}

	/// <summary>
	/// Runs each time the panel becomes active, including after OpenUI, so the sliders show the
	/// stored settings rather than earlier unsaved slider positions.
	/// </summary>
	void OnEnable ()
	{
		m_SpeedValue.value = SystemSettings.SettingData.instance.movespeed;
		m_SoundValue.value = SystemSettings.SettingData.instance.sfxVolume;
		m_MusicValue.value = SystemSettings.SettingData.instance.musicVolume;
		// The "bulletin" lookup is treated as a count when it returns anything other than its own
		// key. "3" shows the announcement button, "0" hides it, and non-integer text makes
		// int.Parse throw. A lookup returning exactly "bulletin" shows the button.
		if(TextLocalization.Language.text("bulletin") != "bulletin" )
		{
			if(int.Parse(TextLocalization.Language.text("bulletin")) > 0)
			{
				m_AnnouncemBtn.SetActive(true);
			}
			else
			{
				m_AnnouncemBtn.SetActive(false);
			}
		}
		else
		{
			m_AnnouncemBtn.SetActive(true);
		}

		if(P7ASave.instance.PlayCount >= 1)
		{
			m_TrophyLock.SetActive(false);
		}
		else
		{
			m_TrophyLock.SetActive(true);
		}
		
		if(P7ASave.instance.PlayCount >= 3)
		{
			m_DailyLock.SetActive(false);
		}
		else
		{
			m_DailyLock.SetActive(true);
		}
	}


	public void OpenUI()
	{
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Hides this panel. The handlers call it last, so the feature panel they just activated is the
	/// one left on screen.
	/// </summary>
	public void Close()
	{
		gameObject.SetActive(false); 
	}
}
