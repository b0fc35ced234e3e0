/*
 * Drives the lobby HUD: player name and gem labels, startup after login, local notifications and
 * logout. Init refreshes labels and badges, opens check-in or runs the mail check, saves, and
 * schedules a notification. It then picks a profile picture and loads a game. With a Facebook ID
 * the picture loads asynchronously and GetFBProfile continues the same load; otherwise the default
 * head is used and loading continues at once. WaitTimeHUD finishes either path after 0.2 s by
 * hiding the lobby and starting or resuming play.
 */
using UnityEngine;
using System;
using System.Collections;
using ZallaDexUI;
using DarkTonic.MasterAudio;
using ZallaDexAds;
using P7;
using ZallaDexLogin;

public class P7AHUD : MonoBehaviour
{
	public static P7AHUD instance;
	
	public UITexture profilePic;
	public UILabel[] m_PlayerName;
	public UILabel[] m_GemValue;

	public GameObject mailPanel;
	public GameObject checkinPanel;
	public GameObject lobby;
    
	void Awake()
	{
		instance = this;
		P7ASave.SetGameSpeed(SystemSettings.SettingData.instance.sensitivity);
        OfferwallButton.SetGemCallback(OnOfferwallReward);
	}
    
    void OnOfferwallReward(int gem)
    {
        // Zero or negative rewards are ignored. A reward of 1500 shows the localized earn text
        // with "1,500" (N0 adds group separators) and credits 1500 gems.
        if(gem < 1)    return;
        TextEffect.Notice(TextLocalization.Language.text("earn")+' '+gem.ToString("N0")+' '+TextLocalization.Language.text("gem"));
        P7ASave.earnCurrency(InGameCurrency.gem, gem);
    }
    
	public void Init()
	{
		UnlockBoot.instance.CheckUnLockTexture();

        this.gameObject.SetActive(true);
        LobbyOnOff(true);

		UpdateHUD();
		ChangeName(P7ASave.instance.playerName);
		NewAtvice.CheckAtvice();
        // Check-in takes priority. Only when it is not shown does FinishCheckin fetch mail and
        // open the mail panel if anything is unread. Either opened panel sets the menu state to
        // Open.
        if(GameServer.playerInfo.canCheckin && this.checkinPanel != null)
        {
            CheckinTab.firstOpen = true;
            OpenPanelButton.Open(this.checkinPanel);
            GameStates.m_Menu = GameStates.MenuState.Open;
        }
        else
            FinishCheckin();
        P7ASave.save();
		UpdateLocalNotifications();
        GameServer.retreiveLeaderboard("dailyGscore", OnLeaderBoardLoaded);
        
        if(GameServer.playerInfo.fbID != string.Empty)
            GameServer.LoadFbProfilePic(GameServer.playerInfo.fbID, GetFBProfile);
        else
        {
            profilePic.mainTexture = Resources.Load("SVN_Art_PNG/Alto_Head") as Texture2D;
            
            if(P7ASave.instance.isPlayGame)
            {
                // A saved RankTime session is not resumed: the flag is cleared and a General game
                // with size 0 and texture 0 starts instead. Other saved modes reload with their
                // saved size and texture. The same logic is repeated in GetFBProfile, so both
                // places must change together.
                if(P7ASave.instance.isMode == GameStates.GameMode.RankTime )
                {
                    P7ASave.instance.isPlayGame = false;
                    GameStates.m_Mode = GameStates.GameMode.General;
                    GameControl.instance.LoadGame(0,0);
                    StartCoroutine(WaitTimeHUD(0.2f));
                }
                else
                {
                    GameStates.m_Mode = P7ASave.instance.isMode;
                    GameControl.instance.LoadGame(P7ASave.instance.isSize,P7ASave.instance.istexture);
                    StartCoroutine(WaitTimeHUD(0.2f));
                }
            }
            else
            {
                GameStates.m_Mode = GameStates.GameMode.General;
                GameControl.instance.LoadGame(0,0);
                StartCoroutine(WaitTimeHUD(0.2f));
            }
        }
	}

    void GetFBProfile(string err, Texture2D pic)
    {
        if(pic != null)
            this.profilePic.mainTexture = pic;
        else
            this.profilePic.mainTexture = Resources.Load("SVN_Art_PNG/Alto_Head") as Texture2D;
        
        if(P7ASave.instance.isPlayGame)
        {
            if(P7ASave.instance.isMode == GameStates.GameMode.RankTime  )
            {
                P7ASave.instance.isPlayGame = false;
                GameStates.m_Mode = GameStates.GameMode.General;
                GameControl.instance.LoadGame(0,0);
                StartCoroutine(WaitTimeHUD(0.2f));
            }
            else
            {
                GameStates.m_Mode = P7ASave.instance.isMode;
                GameControl.instance.LoadGame(P7ASave.instance.isSize,P7ASave.instance.istexture);
                StartCoroutine(WaitTimeHUD(0.2f));
            }
        }
        else
        {
            GameStates.m_Mode = GameStates.GameMode.General;
            GameControl.instance.LoadGame(0,0);
            StartCoroutine(WaitTimeHUD(0.2f));
        }
    }

    IEnumerator WaitTimeHUD(float v)
    {
        yield return new WaitForSeconds(v);
        lobby.SetActive(false);
        // isPlayGame is still true only for a resumed non-RankTime game, which goes through
        // OldStartGame and then shows ads. All other cases start fresh.
        if(P7ASave.instance.isPlayGame)
        {
            GameControl.instance.OldStartGame();
        }
        else
        {
            GameControl.instance.StartGame();
        }
        Loading.Hide();
        if(P7ASave.instance.isPlayGame)
        {
            AdsController.SyviRixShowADS(false, false, false);
        }
    }

    public void LobbyOnOff(bool _state)
	{
        // The lobby's state is read before it changes, so the loading screen is hidden only when
        // the lobby was inactive.
        if(!lobby.activeInHierarchy)
            Loading.Hide();
        
		lobby.SetActive(_state);
	}
	
	void OnLeaderBoardLoaded(string error, string message)
	{
	}
	
	public void ChangeName(string _name)
	{
		for(int i=0; i<m_PlayerName.Length; i++)
		{
			m_PlayerName[i].text = _name;
		}
	}

	public void UpdateHUD()
	{
		for(int i=0; i<m_GemValue.Length; i++)
		{
			m_GemValue[i].text = P7ASave.instance.gem.ToString("N0");
		}
	}
    
    public void FinishCheckin()
    {
        GameServer.getMail(OnMailReceived);
    }

    void OnMailReceived(string error, string message)
    {
        for(int i=0; i<GameServer.Mail.Length; i++)
        {
            if(!GameServer.Mail[i].isRead)
            {
                OpenPanelButton.Open(this.mailPanel);
                GameStates.m_Menu = GameStates.MenuState.Open;
                return;
            }
        }
    }
    
	public void UpdateLocalNotifications()
	{
        try
        {
        	// If cancelling throws, the two notification-manager keys are deleted from PlayerPrefs
        	// instead.
        	SA_Singleton<UM_NotificationController>.instance.CancelAllLocalNotifications();
        }catch
        {
            if(PlayerPrefs.HasKey("AndroidNotificationManagerKey"))
                PlayerPrefs.DeleteKey("AndroidNotificationManagerKey");
            if(PlayerPrefs.HasKey("AndroidNotificationManagerKey_ID"))
                PlayerPrefs.DeleteKey("AndroidNotificationManagerKey_ID");
        }
        
        try
        {
            TimeSpan r = GameServer.ServerTime - GameServer.BuildList[0].cooldown;
            // The reminder fires 6 hours (21600 s) after BuildList[0].cooldown; with 2 hours
            // elapsed it is set for 14400 s. A cooldown in the future is capped at 21600 s, and a
            // time already passed falls back to 1800 s. Any exception, such as an empty BuildList,
            // skips scheduling.
            double seconds = 21600 - r.TotalSeconds;
            if(seconds > 21600)     seconds = 21600;
            else if(seconds <= 0)     seconds = 1800;
            SA_Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(TextLocalization.Language.text("gameName"), TextLocalization.Language.text("comeBack"), (int)seconds);
        }catch
        {
        }
	}

	public void Logout()
	{
		// Accounts with a Google or Facebook ID longer than one character get confirmLogout;
		// others get confirmLogout2. LeaderBoardCheck is reset before the player answers, even if
		// they cancel.
		if (GameServer.playerInfo.googleID.Length > 1 || GameServer.playerInfo.fbID.Length > 1) 
			ConfirmationWindow.Create(TextLocalization.Language.text("confirmLogout"), OnConfirmLogout);
		else
			ConfirmationWindow.Create(TextLocalization.Language.text("confirmLogout2"), OnConfirmLogout);
		PlayerPrefs.SetString("LeaderBoardCheck", "false");
	}

	void OnConfirmLogout(bool confirm)
	{
		if(confirm)
		{
            if(PlayerPrefs.HasKey("log"))
                PlayerPrefs.DeleteKey("log");
            PlayerPrefs.DeleteKey("data");
			Restart();
		}
	}

	public void Restart()
	{
        // Save data, server state and text effects are released before the audio and Main scenes
        // are unloaded and the loading scene is loaded.
        P7ASave.Reset();
		GameServer.Release();
		TextEffect.Release();
		StartCoroutine(UnLoadScene());
	}
    
    IEnumerator UnLoadScene()
    {
        yield return UnityEngine.SceneManagement.SceneManager.UnloadScene("audio");
        yield return UnityEngine.SceneManagement.SceneManager.UnloadScene("Main");
        UnityEngine.SceneManagement.SceneManager.LoadScene("loading");
    }
}
