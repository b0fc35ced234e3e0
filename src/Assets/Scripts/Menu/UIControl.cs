/*
 * Runs the in-game HUD buttons. Feature buttons open rank, shop, daily and trophy panels over the
 * game, the settings button opens SettingUI, two box buttons show a tooltip while held, and two
 * back buttons ask to return to the lobby. Buttons act on release, and when offline they show a
 * ReLogin confirmation instead. Unlike SettingUI, the panel-opening handlers here do not hide this
 * HUD. OpenUI sets button visibility from P7ASave.instance.PlayCount, the game mode and the
 * network state. The lobby return runs through BackLobby and then WaitTimeBack after a half-second
 * delay.
 */
using System.Security;
using System.Security.Permissions;
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using TextLocalization;

public class UIControl : MonoBehaviour 
{
	public UISprite m_SettingBtn;
	public UISprite m_RankBtn;
	public UISprite m_ShopBtn;
	public UISprite m_DailyMissionBtn;
	public UISprite m_TrophyMissionBtn;

	public GameObject m_RankPanel;
	public GameObject m_ShopPanel;
	public GameObject m_DailyPanel;
	public GameObject m_TrophyPanel;

	public UILabel m_MaxScoreTitle;
	public UILabel m_MaxScoreTxt;
	public UILabel m_NowScoreTitle;
	public UILabel m_NowScoreTxt;
	public GameObject m_GameTimeObj;
	public UILabel m_GameTimeTxt;
	public UILabel m_GameTimeTxtS;
	
	public UILabel m_OverScoreTxt;
	public UILabel m_OverBestScoreTxt;
	
	public GameObject m_BackBoxBtn;
	public UILabel m_BackBoxTxt;
	public GameObject m_EliminateBoxBtn;
	public UILabel m_EliminateBoxTxt;
	public GameObject m_ReturnBtn;
	public UISprite m_BackMenuBtn;
	public GameObject m_StartBtn;
	public GameObject m_OverBtn;
	public UISprite m_BackLobbyBtn;
	public UISprite m_WarningUI;
	
	public GameObject m_ContinueGamePanel;
	public UILabel m_ContinueGameTimeTxt;
	public UILabel m_ContinueGameTxt;
	public UILabel m_ContinueGameGemValue;
	public GameObject m_YesBtn;
	public GameObject m_NoBtn;

	public SettingUI m_MenuUI;

	/// <summary>
	/// Seconds a box button has been held. Both box buttons share it, and each press resets it.
	/// </summary>
	private float m_time = 0.0f;
	private bool m_EliminateBoxPressed;
	private bool m_BackBoxPressed;

	void Start () 
	{
		UIEventListener.Get(m_SettingBtn.gameObject).onPress = OnSetPress;
		UIEventListener.Get(m_RankBtn.gameObject).onPress = OnRankPress;
		UIEventListener.Get(m_ShopBtn.gameObject).onPress = OnShopPress;
		UIEventListener.Get(m_DailyMissionBtn.gameObject).onPress = OnDailyPress;
		UIEventListener.Get(m_TrophyMissionBtn.gameObject).onPress = OnTrophyPress;
		UIEventListener.Get(m_BackBoxBtn).onPress = OnBackBoxPress;
		UIEventListener.Get(m_EliminateBoxBtn).onPress = OnEliminateBoxPress;
		UIEventListener.Get(m_BackMenuBtn.gameObject).onPress = OnClickBackLobby;
		UIEventListener.Get(m_BackLobbyBtn.gameObject).onPress = OnClickBackLobby2;
	}

	/// <summary>
	/// While either box button is held, m_time grows by frame time until it reaches 0.6 s; about 36
	/// frames at 60 frames per second. From then on the tooltip is shown again every frame and the
	/// timer stops growing. If both buttons are held, the eliminate text wins.
	/// </summary>
	void Update ()
	{
		if(m_EliminateBoxPressed || m_BackBoxPressed)
		{
			if(m_time >= 0.6f)
			{
				if(m_EliminateBoxPressed)
				{
					UITooltip.Show("【[CCCC00]" + TextLocalization.Language.text("EliminateName") + "[-]】\n" + TextLocalization.Language.text("EliminateTxt"));
				}
				else
				{
					UITooltip.Show("【[CCCC00]" + TextLocalization.Language.text("backBoxName") + "[-]】\n" + TextLocalization.Language.text("backBoxTxt"));
				}
			}
			else
			{
				m_time += Time.deltaTime;
			}
		}
	}

	private void OnEliminateBoxPress(GameObject go, bool state)
	{
		if(state)
		{
			m_EliminateBoxPressed = true;
			m_time = 0;
		}
		else
		{
			m_EliminateBoxPressed = false;
			// Release hides the tooltip whether or not it had appeared.
			UITooltip.Hide();
		}
	}

	private void OnBackBoxPress(GameObject go, bool state)
	{
		if(state)
		{
			m_BackBoxPressed = true;
			m_time = 0;
		}
		else
		{
			m_BackBoxPressed = false;
			UITooltip.Hide();
		}
	}

	private void OnTrophyPress(GameObject go, bool state)
	{
		// Same play-count gates as SettingUI, and the same thresholds OpenUI uses to show these
		// buttons.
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
				ZallaDexAds.AdsController.SyviRixShowADS();
				m_TrophyPanel.SetActive(true);
			}	
		}
	}

	private void OnDailyPress(GameObject go, bool state)
	{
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
				ZallaDexAds.AdsController.SyviRixShowADS();
				m_DailyPanel.SetActive(true);
			}
		}
	}

	private void OnShopPress(GameObject go, bool state)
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
				NewMail.OnMialOpen();
				ZallaDexAds.AdsController.SyviRixShowADS();
				m_ShopPanel.SetActive(true);
			}
	
		}
	}

	private void OnRankPress(GameObject go, bool state)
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
				ZallaDexAds.AdsController.SyviRixShowADS();
				m_RankPanel.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Opens SettingUI over the HUD; SettingUI's back button later resets the menu state to Close.
	/// </summary>
	private void OnSetPress(GameObject go, bool state)
	{
		if(state)
		{
			m_SettingBtn.spriteName = "CircleBtnS";
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			m_SettingBtn.spriteName = "CircleBtn";
			GameStates.m_Menu = GameStates.MenuState.Open;
			m_MenuUI.OpenUI();
		}
	}

	private void OnClickBackLobby(GameObject go, bool state)
	{
		// Both back buttons need ten plays; below that, press and release are ignored.
		if(P7ASave.instance.PlayCount < 10)
			return;
		
		if(state)
		{
			NguiUtil.SetColor(m_BackMenuBtn, Color.gray);
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			NguiUtil.SetColor(m_BackMenuBtn, Color.white);
			// The menu state stays Open while the confirmation is showing; BackLobby sets it back
			// to Close if the player declines.
			GameStates.m_Menu = GameStates.MenuState.Open;
			ConfirmationWindow.Create(TextLocalization.Language.text("backlobby"), BackLobby);
		}
	}
	
	private void OnClickBackLobby2(GameObject go, bool state)
	{
		if(P7ASave.instance.PlayCount < 10)
			return;
		
		if(state)
		{
			NguiUtil.SetColor(m_BackLobbyBtn, Color.gray);
			MasterAudio.PlaySoundAndForget("Click");
		}
		else
		{
			NguiUtil.SetColor(m_BackLobbyBtn, Color.white);
			GameStates.m_Menu = GameStates.MenuState.Open;
			ConfirmationWindow.Create(TextLocalization.Language.text("backlobby"), BackLobby);
		}
	}

	/// <summary>
	/// On confirm it shows loading, clears isPlayGame and saves before leaving. It then switches
	/// the playlist to "BGM" unless the current texture is MainCatBlue, reports the battle only
	/// when online, and defers the return by 0.5 s.
	/// </summary>
	private void BackLobby(bool value)
	{
		if(value == true)
		{
			Loading.Show(value);
			P7ASave.instance.isPlayGame = false;
			P7ASave.save();
			if((int)GameControl.instance.m_PlayTexture != (int)GameControl.TextureState.MainCatBlue)
			{
				MasterAudio.ChangePlaylistByName("BGM", true);
			}

			if(GameStates.m_Network == GameStates.Network.On)
			{
				GameControl.instance.BeforReportBattle();
			}
			StartCoroutine(WaitTimeBack(0.5f));
		}
		else
		{
			GameStates.m_Menu = GameStates.MenuState.Close;
		}
	}

	private IEnumerator WaitTimeBack(float v)
	{
		// The mode becomes No before the wait, so during that half second OpenUI would already
		// hide m_BackMenuBtn.
		GameStates.m_Mode = GameStates.GameMode.No;
		yield return new WaitForSeconds(v);
		GameControl.instance.BackMenu();
		P7AHUD.instance.LobbyOnOff(true);
	}

	private void ReLogin(bool value)
	{
		if (value == true)
		{
			P7ASave.instance.Restart();
			return;
		}
	}

	public void OpenUI()
	{
		// Hides the parent of m_OverBtn when it is showing, so this HUD does not open on top of
		// that group.
		if(m_OverBtn.transform.parent.gameObject.activeInHierarchy)
		{
			m_OverBtn.transform.parent.gameObject.SetActive(false);
		}

		if(GameStates.m_Mode != GameStates.GameMode.No && GameStates.m_Network == GameStates.Network.On)
		{
			m_BackMenuBtn.SetActive(true);
		}
		else
		{
			m_BackMenuBtn.SetActive(false);
		}

		// Buttons unlock by play count: trophy at 1, daily at 3, back box at 5, eliminate at 7 and
		// back lobby at 10. With a PlayCount of 6, only trophy, daily and back box show.
		if(P7ASave.instance.PlayCount >= 1)
		{
			m_TrophyMissionBtn.SetActive(true);
		}
		else
		{
			m_TrophyMissionBtn.SetActive(false);
		}
		
		if(P7ASave.instance.PlayCount >= 3)
		{
			m_DailyMissionBtn.SetActive(true);
		}
		else
		{
			m_DailyMissionBtn.SetActive(false);
		}

		if(P7ASave.instance.PlayCount >= 5)
		{
			m_BackBoxBtn.SetActive(true);
		}
		else
		{
			m_BackBoxBtn.SetActive(false);
		}
		
		if(P7ASave.instance.PlayCount >= 7)
		{
			m_EliminateBoxBtn.SetActive(true);
		}
		else
		{
			m_EliminateBoxBtn.SetActive(false);
		}
		
		if(P7ASave.instance.PlayCount >= 10)
		{
			m_BackLobbyBtn.SetActive(true);
		}
		else
		{
			m_BackLobbyBtn.SetActive(false);
		}
		
		// This check sets the final visibility of m_BackMenuBtn. It needs ten plays, a mode other
		// than No and an online network, so 12 plays while offline still hides it.
		if(P7ASave.instance.PlayCount >= 10 && GameStates.m_Mode != GameStates.GameMode.No && GameStates.m_Network == GameStates.Network.On)
		{
			m_BackMenuBtn.SetActive(true);
		}
		else
		{
			m_BackMenuBtn.SetActive(false);
		}
		// Activation comes last, so all visibility above is set before the HUD appears.
		gameObject.SetActive(true);
	}

	public void CloseUI()
	{
		gameObject.SetActive(false);
	}
}
