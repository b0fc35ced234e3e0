/*
 * Boots the game scene under set server conditions and checks the first start of a day, resuming a
 * save, offline play, logout, the settings menu and the offerwall notice. At fixes the server
 * clock, Played gives an account its stored values, and Scene.Boot runs one start. Asserts read
 * HUD labels, panel states, scheduled notifications and the decrypted PlayerPrefs save.
 * GameServer.Release followed by Online = false reproduces a restart with no session and no
 * reachable server. Online is set back to true where later steps need the server.
 */
using System;
using System.Linq;
using UnityEngine;
using SimpleJSON;
using ZallaDexLogin;
using DarkTonic.MasterAudio;
using ZallaDexAds;
using Xunit;

// The start (online, offline), the HUD, logout, the settings menu and the offerwall reward.
public class HudTests : GameTest
{
	/// <summary>
	/// The confirm text each online-only button shows while offline.
	/// </summary>
	const string Offline = "This needs a connection. Log in again?";

	// the server clock on 1 May 2024 (a server day starts at 14:00)
	static void At(int hour, int minute)
	{
		// Each call fixes the time until the next call, so no server time passes between steps.
		GameServer.Clock = () => new DateTime(2024, 5, 1, hour, minute, 0);
	}

	// a touch on a shown button; the game's clock runs on, so only two frames pass
	static void Tap(Component c)
	{
		Assert.True(UICamera.Tap(c.gameObject), c.name);
		Scene.Frames(2);
	}

	/// <summary>
	/// Joins the labels' texts with commas; a single label gives its own text.
	/// </summary>
	static string Shown(UILabel[] labels)
	{
		return string.Join(",", labels.Select(l => l.text));
	}

	static string Notification()
	{
		// Scheduled entries joined by ";", so no entry at all gives an empty string.
		return string.Join(";", UM_NotificationController.instance.scheduled);
	}

	static string Save()
	{
		// Decrypts the "data" pref so asserts can search the saved JSON text.
		return GameSecurity.StringCipher.Decrypt(PlayerPrefs.GetString("data"));
	}

	[Fact]
	public void TheFirstStartOfAServerDayAppliesTheAccountOpensTheCheckinAndBeginsAClassicGame()
	{
		At(12, 0);
		// Tester plays at 12:00, before the 14:00 day start, so the boot at 14:30 is the first
		// start of a new server day.
		Played("Tester", "{\"gem\":1234,\"coin\":3000000000}");
		At(14, 10);
		// Rival scores at 14:10, inside the new day, so Rival is the only entry on the daily
		// board.
		Played("Rival", "{\"dailyGscore\":500}");
		At(14, 30);
		Scene.Boot();

		Assert.Equal(GameStates.Network.On, GameStates.m_Network);
		Assert.Equal("Tester", Shown(Scene.hud.m_PlayerName));
		Assert.Equal("1,234", Shown(Scene.hud.m_GemValue));
		// 3000000000 is above int.MaxValue and must come through unchanged as a long.
		Assert.Equal(3000000000, (long)P7ASave.instance.coin);
		Assert.True(Scene.menu.m_CheckinPanel.activeInHierarchy);
		Assert.False(Scene.menu.m_MailPanel.activeInHierarchy);
		// 12600 s after 14:30 is 18:00; in the next test, 1800 s after 21:30 is 22:00.
		Assert.Equal("(P7A 2048, Your tiles are waiting. Come back and play!, 12600)", Notification());
		Assert.Equal("Rival", GameServer.readLeaderboardTop("dailyGscore").Single().nick);
		Assert.False(Scene.lobby.gameObject.activeInHierarchy);
		Assert.Equal(GameStates.GameMode.General, GameStates.m_Mode);
		long[,] board = Values();
		Assert.Equal(4, board.GetLength(0));
		// A new classic game begins with two tiles on a 4 by 4 board.
		Assert.Equal(2, Count(board));
	}

	[Fact]
	public void ALaterStartTheSameDayOpensUnreadMailAndResumesTheSavedGame()
	{
		At(14, 20);
		Scene.Boot();
		Scene.Swipe("left");
		long[,] board = Values();
		// Tester reports, then a mail is sent from Rival's session, which the next start shows as
		// unread.
		GameServer.reportBattle(new JSONClass(), delegate { });
		GameServer.Login("Rival", delegate { });
		GameServer.sendMail(100000001, "hi", "come and play", 10, delegate { });
		At(21, 30);
		Scene.Boot();

		// Same server day, so the check-in panel stays closed.
		Assert.False(Scene.menu.m_CheckinPanel.activeInHierarchy);
		Assert.True(Scene.menu.m_MailPanel.activeInHierarchy);
		Assert.Equal("(P7A 2048, Your tiles are waiting. Come back and play!, 1800)", Notification());
		Assert.Equal(board, Values());
	}

	[Fact]
	public void OfflineTheGameGoesOnFromTheSaveAndOnlineButtonsOfferToLogInAgain()
	{
		Scene.Boot();
		Scene.Swipe("left");
		long[,] board = Values();
		// the app runs again (no session left) while the server is unreachable
		GameServer.Release();
		GameServer.Online = false;
		Scene.Boot();

		Assert.Equal(GameStates.Network.Off, GameStates.m_Network);
		Assert.Equal(board, Values());
		Assert.Equal("Tester", Shown(Scene.hud.m_PlayerName));
		Assert.Equal("30", Shown(Scene.hud.m_GemValue));
		// No notification is scheduled while offline.
		Assert.Empty(UM_NotificationController.instance.scheduled);
		// the save keeps no played count: the buttons unlocked by it stay hidden offline
		foreach (GameObject locked in new[] { Scene.ui.m_BackBoxBtn, Scene.ui.m_EliminateBoxBtn, Scene.ui.m_DailyMissionBtn.gameObject, Scene.ui.m_TrophyMissionBtn.gameObject })
			Assert.False(locked.activeSelf);

		SettingUI m = Scene.menu;
		Tap(Scene.ui.m_SettingBtn);
		Assert.True(m.gameObject.activeInHierarchy);
		foreach (Component button in new Component[] { Scene.ui.m_RankBtn, Scene.ui.m_ShopBtn, m.m_RankBtn, m.m_ShopBtn, m.m_MailBtn, m.m_CheckinBtn, m.m_FriendBtn, m.m_GuildBtn, m.m_InformationBtn })
		{
			Tap(button);
			Assert.Equal(Offline, Scene.confirm.message.text);
			Assert.True(Scene.confirm.gameObject.activeInHierarchy, button.name);
			Tap(Scene.confirm.noButton.transform);
		}
		Assert.False(m.m_RankPanel.activeInHierarchy || m.m_MailPanel.activeInHierarchy || m.m_ProfilePanel.activeInHierarchy);
		// Answering No keeps the game offline and opens none of the panels.
		Assert.Equal(GameStates.Network.Off, GameStates.m_Network);

		// offline the language changes but no table is loaded: the texts stay
		Tap(m.m_LangBtn);
		// One tap moves the language to "jp".
		Assert.Equal("jp", SystemSettings.SettingData.instance.language);
		Tap(m.m_RankBtn);
		Assert.Equal(Offline, Scene.confirm.message.text);

		// the server is back: Yes starts again, logs in, loads the chosen language and resumes the game
		GameServer.Online = true;
		Tap(Scene.confirm.yesButton.transform);
		Scene.Frames(30);
		Assert.Equal(GameStates.Network.On, GameStates.m_Network);
		Assert.Equal("Tester", GameServer.playerInfo.nick);
		Assert.Equal(board, Values());
		// Once online again, the notification text comes from the loaded Japanese table.
		Assert.Equal("(P7A 2048, タイルが待っています。また遊ぼう！, 21600)", Notification());
	}

	[Fact]
	public void LogoutAsksThenStartsAgainAsANewPlayer()
	{
		Scene.Boot();
		Scene.Swipe("left");
		long[,] board = Values();
		// This pref is set so the test can check that a confirmed logout deletes it.
		PlayerPrefs.SetString("log", "x");
		GameObject logout = Scene.logout;
		Scene.Tap("m_SettingBtn");
		Tap(Scene.menu.m_InformationBtn);
		Assert.False(Scene.menu.gameObject.activeInHierarchy);

		Tap(logout.transform);
		// With no fbID the warning mentions guest progress; setting fbID below switches to the
		// plain question.
		Assert.Equal("Log out? A guest account's progress may be lost.", Scene.confirm.message.text);
		Tap(Scene.confirm.noButton.transform);
		Assert.False(Scene.confirm.gameObject.activeInHierarchy);
		Assert.True(PlayerPrefs.HasKey("log"));
		Assert.Equal("Tester", GameServer.playerInfo.nick);
		Assert.Equal(board, Values());

		GameServer.playerInfo.fbID = "fb100";
		Tap(logout.transform);
		Assert.Equal("Log out of this account?", Scene.confirm.message.text);
		// The new start logs in with Scene.playerName, so the next account is Newcomer.
		Scene.playerName = "Newcomer";
		Tap(Scene.confirm.yesButton.transform);
		Scene.Frames(30);

		Assert.False(PlayerPrefs.HasKey("log"));
		Assert.Equal(GameStates.Network.On, GameStates.m_Network);
		Assert.Equal("Newcomer", GameServer.playerInfo.nick);
		Assert.Equal("Newcomer", Shown(Scene.hud.m_PlayerName));
		Assert.Contains("\"playerName\":\"Newcomer\"", Save());
		// The new player starts a fresh game with two tiles.
		Assert.Equal(2, Count(Values()));
	}

	[Fact]
	public void TheMenuSlidersLanguageAndButtonsWork()
	{
		Scene.Boot();
		SettingUI m = Scene.menu;
		Tap(Scene.ui.m_SettingBtn);
		Assert.True(m.gameObject.activeInHierarchy);
		Assert.Equal(GameStates.MenuState.Open, GameStates.m_Menu);
		// Defaults are movespeed 0.5 and both volumes at 1.
		Assert.Equal(new[] { 0.5f, 1f, 1f }, new[] { m.m_SpeedValue.value, m.m_SoundValue.value, m.m_MusicValue.value });
		Assert.True(m.m_TrophyLock.activeSelf && m.m_DailyLock.activeSelf && m.m_AnnouncemBtn.gameObject.activeSelf);

		m.m_SpeedValue.Drag(0.8f);
		m.m_SoundValue.Drag(0.25f);
		m.m_MusicValue.Drag(0.6f);
		Assert.Equal(0.8f, SystemSettings.SettingData.instance.movespeed);
		Assert.Equal(new[] { 0.25f, 0.6f }, new[] { MasterAudio.MasterVolume, MasterAudio.PlaylistMasterVolume });
		// The saved JSON keeps the keys in this order, and the assert depends on it.
		Assert.Contains("\"sound\":0.25,\"music\":0.6,\"sensitivity\":0.5,\"movespeed\":0.8", Save());

		Tap(m.m_RankBtn);
		Assert.True(m.m_RankPanel.activeInHierarchy);
		Assert.False(m.gameObject.activeInHierarchy);
		// the open leaderboard's title follows the language
		Tap(Scene.ui.m_SettingBtn);
		UILabel title = Scene.rank.m_CompareTitle;
		Assert.Equal("Best score", title.text);
		string[] titles = { "ハイスコア", "最高分", "Best score" };
		string[] langs = { "jp", "zh-tw", "en" };
		for (int i = 0; i < 3; i++)
		{
			Tap(m.m_LangBtn);
			Assert.Equal(titles[i], title.text);
			Assert.Contains("\"lang\":\"" + langs[i] + "\"", Save());
		}
		Tap(m.m_CloseBtn);
		Assert.False(m.gameObject.activeInHierarchy);
		Assert.Equal(GameStates.MenuState.Close, GameStates.m_Menu);

		// the next start, a new process: MasterAudio plays at the saved volumes before a slider moves
		MasterAudio.MasterVolume = MasterAudio.PlaylistMasterVolume = 1f;
		SystemSettings.SettingData.Reset();
		Scene.Boot();
		Assert.Equal(new[] { 0.25f, 0.6f }, new[] { MasterAudio.MasterVolume, MasterAudio.PlaylistMasterVolume });
	}

	[Fact]
	public void TheMenuLocksFollowThePlayedCountAndTheAnnouncementTheBulletin()
	{
		// An unlock level of 1 opens trophy missions only; the locked daily button does nothing.
		Played("Tester", "{\"unlocklevel\":1}");
		Scene.Boot();
		SettingUI m = Scene.menu;
		Tap(Scene.ui.m_SettingBtn);
		Assert.False(m.m_TrophyLock.activeSelf);
		Assert.True(m.m_DailyLock.activeSelf);
		Tap(m.m_DailyMissionBtn);
		Assert.False(m.m_DailyPanel.activeInHierarchy);
		Assert.True(m.gameObject.activeInHierarchy);
		Tap(m.m_TrophyMissionBtn);
		Assert.True(m.m_TrophyPanel.activeInHierarchy);
		Assert.False(m.gameObject.activeInHierarchy);

		// the server's table sets the bulletin: 0 hides the announcement button
		TextLocalization.Language.appendLanguage("{\"bulletin\":\"0\"}");
		Tap(Scene.ui.m_SettingBtn);
		Assert.False(m.m_AnnouncemBtn.gameObject.activeSelf);
		TextLocalization.Language.appendLanguage("{\"bulletin\":\"2\"}");
		// The menu is closed and opened again so the new bulletin value is read.
		Tap(m.m_CloseBtn);
		Tap(Scene.ui.m_SettingBtn);
		Assert.True(m.m_AnnouncemBtn.gameObject.activeSelf);

		// after three games the daily missions open too
		Played("Tester", "{\"unlocklevel\":3}");
		Scene.Boot();
		m = Scene.menu;
		Tap(Scene.ui.m_SettingBtn);
		Assert.False(m.m_TrophyLock.activeSelf || m.m_DailyLock.activeSelf);
		Tap(m.m_DailyMissionBtn);
		Assert.True(m.m_DailyPanel.activeInHierarchy);
		Assert.False(m.gameObject.activeInHierarchy);

		// after ten games the player can go back to the lobby and open the menu there
		Played("Tester", "{\"unlocklevel\":10}");
		Scene.Boot();
		// Going back to the lobby asks first; Yes moves there.
		Tap(Scene.ui.m_BackLobbyBtn);
		Tap(Scene.confirm.yesButton.transform);
		Scene.Frames(30);
		Assert.True(Scene.lobby.gameObject.activeInHierarchy);
		Tap(Scene.lobby.m_SettingBtn);
		Assert.True(Scene.menu.gameObject.activeInHierarchy);
		Assert.Equal(GameStates.MenuState.Open, GameStates.m_Menu);

		// started again while the server is unreachable: the game offers no way back to the menu
		GameServer.Release();
		GameServer.Online = false;
		Scene.Boot();
		Assert.Equal(GameStates.Network.Off, GameStates.m_Network);
		// The back-to-menu button is hidden when the network is Off.
		Assert.False(Scene.ui.m_BackMenuBtn.gameObject.activeSelf);
		GameServer.Online = true;
	}

	[Fact]
	public void AnOfferwallRewardAddsItsGemsWithANotice()
	{
		Scene.Boot();
		// 1200 added to the starting 30 gives 1,230.
		OfferwallButton.Reward(1200);
		Assert.Equal("Earned 1,200 Gems", Scene.effects.noticeLabel.text);
		Assert.True(Scene.effects.noticeLabel.gameObject.activeInHierarchy);
		Assert.Equal("1,230", Shown(Scene.hud.m_GemValue));
		Assert.Equal(1230, (int)P7ASave.instance.gem);

		Scene.Frames(150);
		// By now the first notice is hidden, and a zero reward neither shows a new one nor changes
		// the gems.
		OfferwallButton.Reward(0);
		Assert.False(Scene.effects.noticeLabel.gameObject.activeInHierarchy);
		Assert.Equal("1,230", Shown(Scene.hud.m_GemValue));
	}
}
