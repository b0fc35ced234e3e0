using System;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;
using ZallaDexLogin;

// The friend panels (search, my invitations, friends) and mail, with several players on the server stand-in.
public class FriendTests : GameTest
{
	/// <summary>
	/// Every age in these tests is measured back from this instant: a player logged in with an ago
	/// of 3 days reads 3 days ago.
	/// </summary>
	static readonly DateTime Now = new DateTime(2024, 5, 6, 12, 0, 0);
	static SearchFriendPanel search { get { return Scene.searchFriends; } }
	static InviteFriendPanel invites { get { return Scene.inviteFriends; } }
	static ExistFriendPanel friends { get { return Scene.friends; } }
	static SendMail send { get { return Scene.sendMail; } }

	// other players log in before the scene's player, each at its own time
	static void Player(string nick, TimeSpan ago)
	{
		GameServer.Clock = () => Now - ago;
		GameServer.Login(nick, (e, j) => { });
		// The clock goes back to Now, so the scene's own login and every later As login happen at
		// Now, and a player logged in again that way reads Just now.
		GameServer.Clock = () => Now;
	}

	// another player acts between the scene player's turns: the session switches to them and back
	static void As(string nick, Action action)
	{
		// Queries act for whoever logged in last, so Tester must log in again before the scene
		// carries on.
		GameServer.Login(nick, (e, j) => { });
		action();
		GameServer.Login("Tester", (e, j) => { });
	}

	static void Query(FriendAction action, int id) { GameServer.friendQuery(action, id.ToString(), (e, m) => { }); }

	// the scene's player logs in
	static void Boot()
	{
		GameServer.Clock = () => Now;
		Scene.Boot();
	}

	// the player opens the menu's friend panel (the friend list shows) and then the tab, if any
	static void Open(string tab = null)
	{
		Tap("m_SettingBtn");
		Tap("m_FriendBtn");
		if (tab != null) Tap(tab);
	}

	/// <summary>
	/// Each friend panel is expected to have a public field named buttons; for any other panel
	/// Type.GetField returns null, and the GetValue call then throws.
	/// </summary>
	static FriendButt[] Rows(MonoBehaviour panel) { return (FriendButt[])panel.GetType().GetField("buttons").GetValue(panel); }

	static string[] Shown(MonoBehaviour panel)
	{
		return Rows(panel).Where(r => r.gameObject.activeInHierarchy).Select(r => r.m_nickName.text + " " + r.m_cooldown.text + " " + Buttons(r)).ToArray();
	}

	static string Buttons(FriendButt r)
	{
		// The order is this fixed list, not the on-screen order, so a received invitation reads
		// m_acceptButton,m_refuseButton.
		return string.Join(",", new[] { r.m_deleteButton, r.m_inviteButton, r.m_acceptButton, r.m_refuseButton, r.m_cancelButton, r.m_sendMailButton }.Where(b => b.activeSelf).Select(b => b.name));
	}

	static void Tap(GameObject go)
	{
		Assert.True(UICamera.Tap(go));
		Scene.Frames(30);
	}

	static void Tap(string name) { Assert.True(Scene.Tap(name)); }

	// the player drags the list
	string Drag(float dy)
	{
		// Moves the view by dy, runs two frames, and returns the row nicks in buttons order, then
		// the panel's y position and the clip offset's y.
		search.myPanel.GetComponent<UIScrollView>().MoveRelative(new Vector3(0, dy, 0));
		Scene.Frames(2);
		return string.Join(" ", search.buttons.Select(r => r.m_nickName.text)) + " " + search.panelTrans.localPosition.y + " " + search.myPanel.clipOffset.y;
	}

	string Notice() { return Scene.effects.noticeLabel.gameObject.activeSelf ? Scene.effects.noticeLabel.text : null; }

	[Fact]
	public void SearchShowsMatchingPlayersWithoutTitleAndLastSeen()
	{
		// The part after the bar must not show in the row, yet the server keeps the full nick, as
		// the FriendSearched check shows. Bob is left out because his nick lacks amy, while Tamy
		// matches in the middle.
		Player("Amy|TLE00003", TimeSpan.FromDays(3));
		Player("Amyas", TimeSpan.FromHours(5));
		Player("Bob", TimeSpan.FromDays(1));
		Player("Tamy", TimeSpan.FromMinutes(10));
		Player("Amyra", TimeSpan.FromSeconds(50));
		Boot();
		Open("SearchTab");
		Assert.True(search.m_emptyDataMessage.activeSelf);
		search.m_SearchInput.Type("amy");
		Tap("searchButton");
		Assert.Equal(new[] { "Amy 3 days ago m_inviteButton", "Amyas 5 hours ago m_inviteButton", "Tamy 10 minutes ago m_inviteButton", "Amyra Just now m_inviteButton" }, Shown(search));
		Assert.Equal("Amy|TLE00003", GameServer.FriendSearched[0].nick);
		Assert.False(search.m_emptyDataMessage.activeSelf);
		Assert.False(Scene.hud.transform.Find("Loading").gameObject.activeSelf);

		search.m_SearchInput.Type("zed");
		Tap("searchButton");
		Assert.False(search.m_DataScrollView.activeSelf);
		Assert.True(search.m_emptyDataMessage.activeSelf);
	}

	[Fact]
	public void MoreThanSixFoundScrollOneRowAtATime()
	{
		for (int i = 1; i <= 8; i++) Player("P" + i, TimeSpan.FromDays(2));
		Boot();
		Open("SearchTab");
		search.m_SearchInput.Type("p");
		Tap("searchButton");
		// Six rows are reused for eight players, and the expected position drops by 90 each time
		// the rows shift one player. 0 + 200 gives 110 with P2 first; 110 + 50 stays 160; 160 + 50
		// gives 120 with P3 first. With P8 last no shift is left, so 120 + 100 stays 220, and 220
		// − 200 = 20 gives 110 with P2 first again. The clip offset is the negative of the
		// position in every case.
		Assert.Equal("P1 P2 P3 P4 P5 P6 0 0", Drag(0));
		Assert.Equal("P2 P3 P4 P5 P6 P7 110 -110", Drag(200));
		Assert.Equal("P2 P3 P4 P5 P6 P7 160 -160", Drag(50));
		Assert.Equal("P3 P4 P5 P6 P7 P8 120 -120", Drag(50));
		Assert.Equal("P3 P4 P5 P6 P7 P8 220 -220", Drag(100));
		Assert.Equal("P2 P3 P4 P5 P6 P7 110 -110", Drag(-200));

		GameServer.Online = false;
		Tap("searchButton");
		Assert.False(search.m_DataScrollView.activeSelf);
		Assert.True(search.m_emptyDataMessage.activeSelf);
	}

	[Fact]
	public void AnInvitationIsSentListedAndWithdrawn()
	{
		Player("Amy", TimeSpan.FromHours(2));
		Boot();
		Open("SearchTab");
		search.m_SearchInput.Type("Amy");
		Tap("searchButton");
		Tap(Rows(search)[0].m_inviteButton);
		Assert.True(search.m_emptyDataMessage.activeSelf);
		Tap("InviteTab");
		Assert.Equal(new[] { "Amy 2 hours ago m_cancelButton" }, Shown(invites));
		// On Amy's side the pending invitation is a friend entry with friendship 0; an accepted
		// one reads 2 in the next test.
		As("Amy", () => Assert.Equal(new[] { "Tester 0" }, GameServer.FriendList.Select(f => f.nick + " " + f.friendship)));

		Tap(Rows(invites)[0].m_cancelButton);
		Assert.Empty(Shown(invites));
		Assert.True(invites.m_emptyDataMessage.activeSelf);
		Assert.Empty(GameServer.InviteList);
		As("Amy", () => Assert.Empty(GameServer.FriendList));
	}

	[Fact]
	public void AReceivedInvitationIsAcceptedAndTheFriendDeletedAfterAsking()
	{
		Player("Amy", TimeSpan.FromDays(2));
		Boot();
		int me = GameServer.playerInfo.id;
		As("Amy", () => Query(FriendAction.add, me));
		Open();
		// Amy last logged in through As at Now, so she reads Just now although Player set her two
		// days back.
		Assert.Equal(new[] { "Amy Just now m_acceptButton,m_refuseButton" }, Shown(friends));
		Tap(Rows(friends)[0].m_acceptButton);
		Assert.Equal(new[] { "Amy Just now m_deleteButton,m_sendMailButton" }, Shown(friends));
		As("Amy", () => Assert.Equal(new[] { "Tester 2" }, GameServer.FriendList.Select(f => f.nick + " " + f.friendship)));

		Tap(Rows(friends)[0].m_deleteButton);
		Assert.Equal("Remove this friend?", Scene.confirm.message.text);
		Scene.Tap("noButton");
		Assert.Single(Shown(friends));
		Tap(Rows(friends)[0].m_deleteButton);
		Scene.Tap("yesButton");
		Assert.Empty(Shown(friends));
		Assert.True(friends.m_emptyDataMessage.activeSelf);
		As("Amy", () => Assert.Empty(GameServer.FriendList));
	}

	[Fact]
	public void ARefusedInvitationAsksFirstAndIsGoneOnBothSides()
	{
		Player("Amy", TimeSpan.FromDays(2));
		Player("Bob", TimeSpan.FromDays(2));
		Boot();
		int me = GameServer.playerInfo.id;
		As("Amy", () => Query(FriendAction.add, me));
		As("Bob", () => Query(FriendAction.add, me));
		Open();
		// Offline, accepting changes neither invitation and must not leave the Loading overlay on.
		GameServer.Online = false;
		Tap(Rows(friends)[0].m_acceptButton);
		Assert.Equal(2, Shown(friends).Length);
		Assert.False(Scene.hud.transform.Find("Loading").gameObject.activeSelf);
		GameServer.Online = true;
		Tap(Rows(friends)[1].m_refuseButton);
		Assert.Equal("Remove this friend?", Scene.confirm.message.text);
		Scene.Tap("yesButton");
		Assert.Equal(new[] { "Amy Just now m_acceptButton,m_refuseButton" }, Shown(friends));
		As("Bob", () => Assert.Empty(GameServer.InviteList));
	}

	[Fact]
	public void NewMailLightsTheBadgesWithASoundAndOpeningTheMailClearsThem()
	{
		Player("Amy", TimeSpan.FromDays(2));
		Boot();
		GameObject[] badges = Scene.mail.m_NewMailMask;
		int me = GameServer.playerInfo.id;
		// Restarting the game with m_ReturnBtn and yes is where these tests expect mail to be
		// checked. With no mail yet, no badge lights and no sound plays.
		Scene.Tap("m_ReturnBtn");
		Scene.Tap("yesButton");
		Assert.All(badges, b => Assert.False(b.activeSelf));
		Assert.DoesNotContain("NewMail", MasterAudio.playedSounds);

		As("Amy", () => GameServer.sendMail(me, "Hi", "Hello", 0, (e, m) => { }));
		Scene.Tap("m_ReturnBtn");
		Scene.Tap("yesButton");
		Assert.All(badges, b => Assert.True(b.activeSelf));
		Assert.Contains("NewMail", MasterAudio.playedSounds);

		Scene.Tap("m_SettingBtn");
		Scene.Tap("m_MailBtn");
		Assert.True(Scene.menu.m_MailPanel.activeSelf);
		Assert.All(badges, b => Assert.False(b.activeSelf));
	}

	// Amy and I are friends; the friend list is open
	void Friends()
	{
		Player("Amy", TimeSpan.FromDays(2));
		Boot();
		int me = GameServer.playerInfo.id;
		As("Amy", () => Query(FriendAction.add, me));
		// Tester confirms Amy's invitation. The test takes 100000001 as Amy's id, which the send
		// panel shows as 100.000.001.
		Query(FriendAction.confirm, 100000001);
		Open();
	}

	void Write(string to, string subject, string message, string coin)
	{
		if (to != null) send.receiverID.Type(to);
		send.subject.Type(subject);
		send.message.Type(message);
		send.coin.Type(coin);
		Tap("sendButton");
	}


	[Fact]
	public void MailToAFriendPaysItsCoinsAndWaitsBeforeTheNext()
	{
		Friends();
		Tap(Rows(friends)[0].m_sendMailButton);
		Assert.True(send.gameObject.activeInHierarchy);
		Assert.Equal("100.000.001", send.receiverID.value);
		Write(null, "Gift", "For you", "50");
		// The test expects the 50 typed to go out as 100 coins, 105 with the fee, so the 1000
		// coins the account starts with drop to 895.
		Assert.Equal("Send 100 coins? With the fee it costs 105 coins.", Scene.confirm.message.text);
		Scene.Tap("noButton");
		As("Amy", () => Assert.Empty(GameServer.Mail));
		Tap("sendButton");
		Scene.Tap("yesButton");
		Assert.Equal("Mail sent.", Notice());
		Assert.False(send.gameObject.activeSelf);
		Assert.Equal(895, (long)P7ASave.instance.coin);
		GameServer.Login("Tester", (e, j) => Assert.Equal(895, j["coin"].AsLong));
		As("Amy", () => Assert.Equal(new[] { "Tester Gift For you 100 False" }, GameServer.Mail.Select(m => m.from + " " + m.subject + " " + m.message + " " + m.coin + " " + m.isRead)));

		Tap(Rows(friends)[0].m_sendMailButton);
		Write(null, "Again", "More", "");
		// A second mail within the cooldown is refused with the seconds left, between 50 and 60,
		// and sixty one-second engine steps pass it. With no coins typed, no confirmation comes
		// and nothing is paid.
		Assert.Matches(@"^Wait 5\d\.\d+ s before sending again\.$", Notice());
		Assert.True(send.gameObject.activeSelf);
		for (int i = 0; i < 60; i++) Engine.Step(1);
		Tap("sendButton");
		Assert.Equal("Mail sent.", Notice());
		As("Amy", () => Assert.Equal(2, GameServer.Mail.Length));
		Assert.Equal(895, (long)P7ASave.instance.coin);
	}

	[Fact]
	public void SendChecksTheIdSubjectMessageCoinsAndReceiver()
	{
		Friends();
		Tap(Rows(friends)[0].m_sendMailButton);
		send.receiverID.Type("１２a3４5６7８9０1");
		// The id keeps digits only, converting full-width ones, stops at nine and shows them in
		// groups of three, so 1234 reads 123.4.
		Assert.Equal("123.456.789", send.receiverID.value);
		send.receiverID.Type("1234");
		Assert.Equal("123.4", send.receiverID.value);
		send.receiverID.Type("123");
		Assert.Equal("123", send.receiverID.value);
		send.coin.Type("-250");
		Assert.Equal("250", send.coin.value);
		send.coin.Type("x");
		Assert.Equal("x", send.coin.value);

		Write("1234567", "S", "M", "");
		Assert.Equal("Please enter a 9-digit player ID.", Notice());
		Write("100000001", "", "M", "");
		Assert.Equal("Please enter a subject.", Notice());
		Write("100000001", "S", "", "");
		Assert.Equal("Please write a message.", Notice());
		// An unknown receiver fails after the confirmation and leaves the coins and the open panel
		// as they were.
		Write("999999999", "S", "M", "150");
		Scene.Tap("yesButton");
		Assert.Equal("Mail could not be sent.", Notice());
		Assert.True(send.gameObject.activeSelf);
		Assert.Equal(1000, (long)P7ASave.instance.coin);

		Scene.Frames(200);
		Write("100000001", "S", "M", "953");
		// 952 is the most that 1000 coins cover with the fee: it leaves exactly 0, while 953 is
		// refused before any confirmation.
		Assert.Equal("Not enough coins.", Notice());
		Write("012345678", "S", "M", "");
		Assert.Equal("Please enter a 9-digit player ID.", Notice());
		Assert.True(send.gameObject.activeSelf);
		Write("100000001", "S", "M", "952");
		Scene.Tap("yesButton");
		Assert.Equal("Mail sent.", Notice());
		Assert.Equal(0, (long)P7ASave.instance.coin);
		As("Amy", () => Assert.Equal(952, GameServer.Mail[0].coin));

		OpenPanelButton.Open(send.gameObject);
		Assert.Equal("", send.receiverID.value);
	}

	[Fact]
	public void NewMailWhileTheMailPanelIsOpenReloadsIt()
	{
		Player("Amy", TimeSpan.FromDays(2));
		Boot();
		int me = GameServer.playerInfo.id;
		GameObject panel = Scene.menu.m_MailPanel;
		// a witness of the reload: a localized label applies its text again when its panel is enabled
		UILabel title = Scene.Add<UILabel>(panel, "title");
		title.gameObject.AddComponent<TextLocalization.LocalizedLabels>().key = "mailSent";
		Scene.Tap("m_SettingBtn");
		Scene.Tap("m_MailBtn");
		Assert.True(panel.activeInHierarchy);
		// The label is blanked after opening, so only a reload of the panel can set it to Mail
		// sent. again.
		title.text = "";
		As("Amy", () => GameServer.sendMail(me, "Hi", "Hello", 0, (e, m) => { }));
		Scene.Tap("m_ReturnBtn");
		Scene.Tap("yesButton");
		Assert.True(panel.activeInHierarchy);
		Assert.Equal("Mail sent.", title.text);
		Assert.False(Scene.mail.m_NewMailMask[0].activeSelf);
		Assert.DoesNotContain("NewMail", MasterAudio.playedSounds);
	}
}
