/*
 * Drives the guild screens end to end against GameServer. Helpers log other players in to found,
 * join, approve and promote. Open boots the scene and taps through the menu to the guild view.
 * Each test then checks the visible rows, buttons, confirm texts and the server's state. As always
 * logs back in as Scene.playerName, so the tested player's session is restored whatever another
 * player did. The field now feeds GameServer.Clock, so a test can move server time forward to
 * cross a time limit.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using SimpleJSON;
using Xunit;
using ZallaDexLogin;

// Guilds and guild chat, several players on the server stand-in
public class GuildTests : GameTest
{
	/// <summary>
	/// Set only by Open, so every helper that reads gc, list, mine or chat needs Open to have run
	/// first.
	/// </summary>
	GuildControl gc;
	GuildListPanel list;
	GuildPanel mine;
	GuildChat chat;
	/// <summary>
	/// Read through the GameServer.Clock lambda on each call, so a later now = now.AddHours(25)
	/// moves the server's time too.
	/// </summary>
	DateTime now = new DateTime(2024, 3, 6, 16, 0, 0);

	public GuildTests()
	{
		GameServer.Clock = () => now;
		// Resets GuildMemberItem's private static SelectedMember to 0. A static field outlives one
		// test instance, so a selection left by an earlier test would change which management
		// buttons show.
		typeof(GuildMemberItem).GetField("SelectedMember", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
	}

	// the start; then the player opens the menu and taps its guild button
	void Open()
	{
		Scene.Boot();
		Assert.True(Scene.Tap("m_SettingBtn"));
		Tap(Scene.menu.m_GuildBtn.gameObject);
		gc = Scene.guild;
		// GuildList and MyGuild both hang off GuildControl; the first test expects MyGuild
		// inactive for a player without a guild.
		list = gc.GuildList.GetComponent<GuildListPanel>();
		mine = gc.MyGuild.GetComponent<GuildPanel>();
		chat = Scene.guildChat;
	}

	/// <summary>
	/// Turning the guild object off and on makes it show again as on a fresh visit. Tests use this
	/// after a role change or a clock jump to see the rebuilt panel.
	/// </summary>
	void Reopen()
	{
		gc.gameObject.SetActive(false);
		gc.gameObject.SetActive(true);
	}

	static void Tap(GameObject go)
	{
		// Fails if the touch hit nothing shown, then lets two frames pass so the UI reacts before
		// the next assert.
		Assert.True(UICamera.Tap(go));
		Scene.Frames(2);
	}

	// another player acts (Login switches the server's session), then the player's session is back
	static int As(string nick, Action act)
	{
		int id = 0;
		GameServer.Login(nick, (e, j) => id = Me.id);
		act();
		GameServer.Login(Scene.playerName, (e, j) => { });
		return id;
	}

	static PlayerInfo Me { get { return GameServer.playerInfo; } }

	/// <summary>
	/// Fails the test on any error a server call reports.
	/// </summary>
	static readonly ZallaDexProfileCallback Ok = (e, m) => Assert.Null(e);

	/// <summary>
	/// Adds n to the stat and returns the new total parsed from the reply. With n = 0 it only reads
	/// the value, which the asserts use to check the server's gems and coins.
	/// </summary>
	static long Earn(string stat, int n)
	{
		long v = 0;
		GameServer.statsQuery(new StatsQuery(StatsAction.earn, stat, n), (e, m) => v = long.Parse(m));
		return v;
	}

	// as the client founds one (coins for the server, then the guild), with the master's weekly score
	static int Found(string master, string name, int week = 0)
	{
		int id = 0;
		As(master, () =>
		{
			Earn("coin", 10000);
			GameServer.guildQuery(GuildAction.create, name, Ok);
			id = Me.guildID;
			GameServer.reportBattle(JSONNode.Parse("{\"weekGscore\":" + week + "}") as JSONClass, (e, j) => { });
		});
		return id;
	}

	static int Join(string nick, int guild) { return As(nick, () => GameServer.guildQuery(GuildAction.join, guild, Ok)); }

	static void Act(string nick, GuildAction a, int guild, int member) { As(nick, () => GameServer.guildQuery(a, guild, member, Ok)); }

	/// <summary>
	/// The nick applies and the master approves, so the player ends up a full member; returns that
	/// member's id.
	/// </summary>
	static int Enrol(string master, int guild, string nick) { int id = Join(nick, guild); Act(master, GuildAction.approve, guild, id); return id; }

	static T[] Rows<T>(UIPanel p) where T : Component
	{
		// Keeps the children in order and drops inactive ones, so hidden rows never count. Every
		// child must carry T, or r is null and the Where throws.
		return Enumerable.Range(0, p.transform.childCount).Select(i => p.transform.GetChild(i).GetComponent<T>()).Where(r => r.gameObject.activeSelf).ToArray();
	}

	GuildListItem[] Guilds() { return Rows<GuildListItem>(list.myPanel); }

	GuildMemberItem[] Members(bool applicants = false) { return Rows<GuildMemberItem>(applicants ? mine.myPanel2 : mine.myPanel); }

	/// <summary>
	/// A row is on top when its local y plus the scrolled panel's y is 0, and Single fails unless
	/// exactly one row matches. Scrolling by 360 brings rank 5 to the top, so rows sit 90 units
	/// apart.
	/// </summary>
	GuildListItem Top() { return Guilds().Single(r => r.transform.localPosition.y + list.panelTrans.localPosition.y == 0); }

	// a row as the player reads it
	static string Line(GuildListItem r) { return r.rank.text + r.guildName.text + " " + r.guildMaster.text + " " + r.memberCount.text + (r.joinButton.activeSelf ? " join" : ""); }

	string[] Roles(bool applicants = false) { return Members(applicants).Select(r => r.nick.text + " " + r.role.text).ToArray(); }

	/// <summary>
	/// Names of the active buttons in the given order, so the asserts check order as well as
	/// presence.
	/// </summary>
	static string[] Shown(params GameObject[] buttons) { return buttons.Where(b => b.activeSelf).Select(b => b.name).ToArray(); }

	string[] ListButtons() { return Shown(list.createButton, list.cxlJoinButton, list.backButton); }

	string[] GuildButtons() { return Shown(mine.leaveButton, mine.disbandButton, mine.mottoButton, mine.applicantButton, mine.memberButton); }

	string[] Mgnt() { return Shown(mine.promoteButton, mine.demoteButton, mine.kickButton, mine.transferButton, mine.friendButton); }

	static void Confirm(string text, bool yes)
	{
		// The dialog's text is checked before answering, so a wrong question fails the test even
		// when the answer is right.
		Assert.Equal(text, Scene.confirm.message.text);
		Tap(yes ? Scene.confirm.yesButton : Scene.confirm.noButton);
	}

	/// <summary>
	/// Returns null while the notice label is hidden.
	/// </summary>
	static string Notice() { return Scene.effects.noticeLabel.gameObject.activeSelf ? Scene.effects.noticeLabel.text : null; }

	[Fact]
	public void TheListShowsGuildsScrollsShowsDetailsAndSearches()
	{
		// Eight guilds with weekly scores 1000 to 8000: Guild7 ranks first and Guild3 fifth.
		for (int i = 0; i < 8; i++) Found("Boss" + i, "Guild" + i, 1000 * (i + 1));
		As("Boss3", () => GameServer.guildQuery(GuildAction.motto, Me.guildID, "We merge", Ok));
		Open();
		Assert.False(mine.gameObject.activeSelf);
		Assert.Equal("Guild", gc.subject.text);
		Assert.Equal(new[] { "createButton" }, ListButtons());
		// "1/36" is one member out of a cap of 36.
		Assert.Equal("1.Guild7 Boss7 1/36 join", Line(Top()));

		UIScrollView scroll = list.myPanel.GetComponent<UIScrollView>();
		scroll.MoveRelative(new Vector3(0, 360, 0));
		Scene.Frames(3);
		Assert.Equal("5.Guild3 Boss3 1/36 join", Line(Top()));
		Tap(Top().gameObject);
		Assert.True(list.detailsPanel.activeSelf);
		// The weekly score is expected with group separators in the current culture, e.g. 4000 as
		// "4,000" in English.
		Assert.Equal(new[] { "Guild3", "1", "Boss3", "1/36", 4000.ToString("N0"), "We merge" }, new[] { list.detailsHeader.text, list.level.text, list.guildMaster.text, list.memberCount.text, list.weekly.text, list.motto.text });
		Tap(list.detailsPanel.transform.Find("CloseBtn").gameObject);
		Assert.False(list.detailsPanel.activeSelf);
		scroll.MoveRelative(new Vector3(0, -360, 0));
		Scene.Frames(3);
		Assert.Equal("1.Guild7 Boss7 1/36 join", Line(Top()));

		// A trailing newline submits the search; a found row is expected without a rank prefix.
		list.search.Type("Guild2\n");
		Assert.Equal(new[] { "Guild2 Boss2 1/36 join" }, Guilds().Select(Line));
	}

	[Fact]
	public void CreatingAGuildPays100GemsAndShowsIt()
	{
		// Tester starts with 30 gems and gets 100 more; creating costs 100, which leaves the 30
		// asserted at the end.
		As("Tester", () => Earn("gem", 100));
		Open();
		Tap(list.createButton);
		list.createName.Type("Masters of the Tiles Guild");
		// The name input keeps at most 20 characters, so "Masters of the Tiles Guild" is cut to
		// "Masters of the Tiles".
		Assert.Equal("Masters of the Tiles", list.createName.value);
		list.createName.Type("Tile Masters\n");
		Assert.False(list.gameObject.activeSelf || list.createPanel.activeSelf);
		Assert.Equal(new[] { "Tile Masters", "Tester", "1/36" }, new[] { gc.subject.text, mine.guildMaster.text, mine.memberCount.text });
		Assert.Equal(new[] { "Tester President" }, Roles());
		Assert.Equal(new long[] { 30, 30, 1000, Guild.GuildMaster }, new[] { (int)P7ASave.instance.gem, Earn("gem", 0), Earn("coin", 0), Me.guildRole });
	}

	[Fact]
	public void CreatingNeeds100GemsAndAFreeNameAndAServer()
	{
		Open();
		list.createName.Type("Tiles\n");
		// With only the starting 30 gems, creating is refused with a notice.
		Assert.Equal("Not enough gems.", Notice());
		As("Tester", () => Earn("gem", 100));
		Found("Boss", "Tiles");
		Open();
		list.createName.Type("\n");
		Assert.Equal("Please enter a guild name.", Notice());
		// "Tiles" already names Boss's guild, so this attempt is expected to create nothing.
		list.createName.Type("Tiles\n");
		GameServer.Online = false;
		list.createName.Type("Tiles2\n");
		Assert.Equal("Request failed.", Notice());
		// After a failed request the Loading overlay must be hidden again.
		Assert.False(Scene.hud.transform.Find("Loading").gameObject.activeSelf);
		GameServer.Online = true;
		// None of the attempts charged anything: gems stay 130 on both sides, coins stay 1000, and
		// guildID stays 0.
		Assert.Equal(new long[] { 0, 130, 130, 1000 }, new[] { Me.guildID, (int)P7ASave.instance.gem, Earn("gem", 0), Earn("coin", 0) });
	}

	[Fact]
	public void ApplyingMakesMeAnApplicantAndWithdrawingUndoesIt()
	{
		// A weekly score of 10 ranks Alpha above Beta, which has 0.
		int id = Found("Boss", "Alpha", 10);
		Found("Cleo", "Beta");
		Open();
		Tap(Top().joinButton);
		// Applying already sets guildID to the guild and the role to Applicant, before any
		// approval.
		Assert.Equal(new[] { id, Guild.Applicant }, new[] { Me.guildID, Me.guildRole });
		Assert.Equal(new[] { "cxlJoinButton" }, ListButtons());
		// While an application is pending, no guild offers join.
		Assert.Equal(new[] { "1.Alpha Boss 1/36", "2.Beta Cleo 1/36" }, Guilds().Select(Line));
		Tap(list.cxlJoinButton);
		Assert.Equal(new[] { "createButton" }, ListButtons());
		Assert.Equal(new[] { "1.Alpha Boss 1/36 join", "2.Beta Cleo 1/36 join" }, Guilds().Select(Line));
	}

	[Fact]
	public void TheMasterHandsOverLeavesAndWaits24Hours()
	{
		int full = Found("Boss", "Full", 10);
		// With 35 members added, Full reaches 36/36.
		for (int i = 0; i < 35; i++) Enrol("Boss", full, "P" + i);
		int open = Found("Tester", "Open");
		Act("Tester", GuildAction.promote, open, Enrol("Tester", open, "Cleo"));
		Open();
		Tap(Members()[1].gameObject);
		Assert.Equal(new[] { "demoteButton", "transferButton", "friendButton" }, Mgnt());
		Tap(mine.transferButton);
		Confirm("Make Cleo the guild president?", true);
		// Transferring makes Cleo president and turns Tester into an officer.
		Assert.Equal(new[] { "Cleo President", "Tester Officer" }, Roles());

		Reopen();
		Assert.Equal(new[] { "leaveButton", "applicantButton" }, GuildButtons());
		Tap(mine.leaveButton);
		Confirm("Leave the guild?", false);
		Assert.True(mine.gameObject.activeSelf);
		Tap(mine.leaveButton);
		Confirm("Leave the guild?", true);
		Assert.True(list.gameObject.activeSelf);
		// Right after leaving, neither create nor join is offered; this wait lasts 24 hours.
		Assert.Empty(ListButtons());
		Assert.Equal(new[] { "1.Full Boss 36/36", "2.Open Cleo 1/36" }, Guilds().Select(Line));

		// 25 hours clear the wait, but Full still shows no join because it has 36 of 36 members.
		now = now.AddHours(25);
		Reopen();
		Assert.Equal(new[] { "createButton" }, ListButtons());
		Assert.Equal(new[] { "1.Full Boss 36/36", "2.Open Cleo 1/36 join" }, Guilds().Select(Line));
	}

	[Fact]
	public void TheMasterRunsAndDisbandsHisGuild()
	{
		int id = Found("Tester", "Tiles", 500);
		Enrol("Tester", id, "Carl");
		Join("Ann", id);
		Join("Bob", id);
		// Three hours pass before Open, so Carl's last seen reads "3 hours ago" while Tester, just
		// logged in, reads "Just now".
		now = now.AddHours(3);
		Open();
		// "2/36" counts Tester and Carl only; Ann and Bob are still applicants.
		Assert.Equal(new[] { "Tiles", "1", "Tester", "2/36", "500", "" }, new[] { gc.subject.text, mine.level.text, mine.guildMaster.text, mine.memberCount.text, mine.weekly.text, mine.motto.text });
		Assert.Equal(new[] { "Tester President", "Carl Member" }, Roles());
		Assert.Equal(new[] { "Just now", "3 hours ago" }, Members().Select(r => r.lastSeen.text));
		Assert.Equal(new[] { "disbandButton", "mottoButton", "applicantButton" }, GuildButtons());

		Tap(mine.applicantButton);
		Assert.True(mine.applicantTab.activeSelf && mine.memberButton.activeSelf && !mine.memberTab.activeSelf);
		Assert.Equal(new[] { "Ann Applicant", "Bob Applicant" }, Roles(true));
		GuildMemberItem a = Members(true)[0];
		Tap(a.transform.Find("accept").gameObject);
		Assert.Equal("3/36", mine.memberCount.text);
		Assert.Equal(new[] { "Bob Applicant" }, Roles(true));
		// The same row a is reused after Ann's accept and now shows Bob. Rejecting the last
		// applicant switches back to the member tab.
		Tap(a.transform.Find("reject").gameObject);
		Assert.True(mine.memberTab.activeSelf);
		Assert.Equal(new[] { "Tester President", "Carl Member", "Ann Member" }, Roles());

		Tap(Members()[1].gameObject);
		Assert.True(Members()[1].selected.enabled);
		// For a plain member the president gets promote, kick and friend, but no demote or
		// transfer.
		Assert.Equal(new[] { "promoteButton", "kickButton", "friendButton" }, Mgnt());
		Tap(mine.promoteButton);
		Confirm("Promote Carl to officer?", true);
		Assert.Equal(new[] { "Tester President", "Carl Officer", "Ann Member" }, Roles());

		Tap(mine.mottoButton);
		mine.mottoEdit.Type("Merge on");
		Tap(mine.mottoPanel.transform.Find("ok").gameObject);
		Assert.False(mine.mottoPanel.activeSelf);
		// The new motto is expected both on the label and in GameServer.GuildDetails.
		Assert.Equal(new[] { "Merge on", "Merge on" }, new[] { mine.motto.text, GameServer.GuildDetails.motto });

		Tap(mine.disbandButton);
		Confirm("Disband the guild?", true);
		Assert.True(list.gameObject.activeSelf && list.createButton.activeSelf);
		Assert.Equal(0, Me.guildID);
	}

	[Fact]
	public void AnOfficerAddsFriendsKicksAndStepsDown()
	{
		int id = Found("Boss", "Tiles");
		foreach (string nick in new[] { "Carl", "Dan" }) Enrol("Boss", id, nick);
		Act("Boss", GuildAction.promote, id, Enrol("Boss", id, "Tester"));
		Open();
		Assert.Equal(new[] { "leaveButton", "applicantButton" }, GuildButtons());
		GuildMemberItem[] rows = Members();
		// A drag must not select the row.
		UICamera.Drag(rows[2].gameObject, new Vector2(0, 30));
		Assert.False(rows[2].selected.enabled);
		Tap(rows[2].gameObject);
		// An officer may kick a plain member but gets no promote or transfer.
		Assert.Equal(new[] { "kickButton", "friendButton" }, Mgnt());
		Tap(rows[0].gameObject);
		Assert.False(rows[2].selected.enabled);
		// Selecting another row clears the earlier selection; on the president an officer gets
		// only friend.
		Assert.Equal(new[] { "friendButton" }, Mgnt());
		Tap(mine.friendButton);
		Confirm("Add Boss as a friend?", true);
		// After the friend request, no management button stays shown.
		Assert.Empty(Mgnt());
		Assert.Equal("Boss", GameServer.InviteList.Single().nick);

		Tap(rows[2].gameObject);
		Tap(mine.kickButton);
		Confirm("Kick Carl out of the guild?", true);
		Assert.Equal(new[] { "Boss President", "Tester Officer", "Dan Member" }, Roles());
		// rows[1] is Tester, now an officer, and the only action offered is demote.
		Tap(rows[1].gameObject);
		Assert.Equal(new[] { "demoteButton" }, Mgnt());
		Tap(mine.demoteButton);
		Confirm("Demote Tester？", true);
		Reopen();
		// The role change shows only after Reopen; as a plain member Tester keeps only leave.
		Assert.Equal(new[] { "Boss President", "Tester Member", "Dan Member" }, Roles());
		Assert.Equal(new[] { "leaveButton" }, GuildButtons());
		Tap(rows[2].gameObject);
		Assert.True(rows[2].selected.enabled);
		Assert.Empty(Mgnt());
	}

	// I open the chat of Ann's guild, with me in it
	void OpenChat(bool online)
	{
		// Ann founds Tiles and enrolls Tester, then posts two lines before Tester opens the chat.
		Enrol("Ann", Found("Ann", "Tiles"), "Tester");
		Say("hi");
		Say("who plays?");
		Open();
		// The online flag applies only to the chat tap, so with false the history load fails and
		// the chat stays empty.
		GameServer.Online = online;
		Tap(mine.transform.Find("chatButton").gameObject);
		GameServer.Online = true;
	}

	static void Say(string msg) { As("Ann", () => GameServer.sendChat(msg, ChatChannel.Guild, Ok)); }

	// the server's newest line
	static string Said()
	{
		string msg = null;
		// Element 0 of the reply's array is taken as the newest line.
		GameServer.readChat((e, j) => msg = j["array"][0]["msg"].Value, ChatChannel.Guild, 0);
		return msg;
	}

	[Fact]
	public void TheChatShowsHistoryAndNewLinesAndSendsMine()
	{
		OpenChat(true);
		// A red welcome line comes before the two history lines.
		Assert.Equal(new[] { "[FF0000]Welcome to the guild chat![-]", "Ann: hi", "Ann: who plays?" }, chat.textList.paragraphs);
		Say("me!");
		// Ann's new line is still missing after 175 frames and shows by 185, so the refresh runs
		// somewhere in between.
		Scene.Frames(175);
		Assert.Equal(3, chat.textList.paragraphs.Count);
		Scene.Frames(10);
		Assert.Equal("Ann: me!", chat.textList.paragraphs.Last());

		chat.myInput.Type(new string('a', 150));
		// The input keeps at most 140 characters.
		Assert.Equal(140, chat.myInput.value.Length);
		chat.myInput.Type("[FF0000]Hi[-] [b]all[/b]");
		chat.myInput.Submit();
		// Markup tags are stripped before sending, and the input is cleared after the submit.
		Assert.Equal(new[] { "Tester: Hi all", "" }, new[] { chat.textList.paragraphs.Last(), chat.myInput.value });
		Assert.Equal("Hi all", Said());
		Scene.Frames(400);
		// Skip(3) passes the welcome and history lines, so later refreshes must not repeat lines
		// already shown.
		Assert.Equal(new[] { "Ann: me!", "Tester: Hi all" }, chat.textList.paragraphs.Skip(3));

		// a refresh that fails does not end the updates
		GameServer.Online = false;
		Scene.Frames(200);
		GameServer.Online = true;
		Say("back");
		Scene.Frames(400);
		Assert.Equal("Ann: back", chat.textList.paragraphs.Last());
	}

	[Fact]
	public void NothingIsSentBeforeTheHistoryHasLoaded()
	{
		OpenChat(false);
		Assert.Empty(chat.textList.paragraphs);
		// The input's collider stays off until the history has loaded, so typing submits nothing.
		Assert.False(chat.myInput.GetComponent<Collider>().enabled);
		chat.myInput.Type("hello\n");
		Scene.Frames(400);
		Assert.Empty(chat.textList.paragraphs);
		// The server's newest line is still Ann's.
		Assert.Equal("who plays?", Said());
	}
}
