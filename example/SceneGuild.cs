/*
 * Builds the guild window inside the menu's guild panel. GuildControl gets the guild-list and
 * my-guild objects, each list is a clipped scroll panel holding one row template, and the create,
 * details and motto popups and the guild chat hang off them. Handlers are bound by method name, so
 * renaming a method on these components breaks its binding. Fields are assigned before the Fill
 * loop, while list.search, list.cxlJoinButton, list.createButton, mine.mottoButton and
 * guildChat.myInput are first read after it.
 */
using UnityEngine;

public static partial class Scene
{
	// the guild window the menu opens, and its chat
	public static GuildControl guild;
	public static GuildChat guildChat;

	// the guild window in the menu's guild panel: the list of guilds (details, create), my guild (members, applicants, motto) and its chat
	static void BuildGuild()
	{
		GameObject w = menu.m_GuildPanel;
		guild = w.AddComponent<GuildControl>();
		GuildListPanel list = Add<GuildListPanel>(w, "GuildList");
		GuildPanel mine = Add<GuildPanel>(w, "MyGuild");
		guild.GuildList = list.gameObject;
		guild.MyGuild = mine.gameObject;
		// Row sets list.myPanel and list.panelTrans through its out parameters and returns the one
		// row template, which becomes list.button.
		list.button = Row<GuildListItem>(list.gameObject, "Guilds", out list.myPanel, out list.panelTrans);
		Click(list.button.gameObject, list.button, "ShowDetails");
		Click(list.button.joinButton, list.button, "ApplytoJoin");
		mine.button = Row<GuildMemberItem>(mine.memberTab = Child(mine.gameObject, "memberTab"), "Members", out mine.myPanel, out mine.panelTrans);
		mine.button2 = Row<GuildMemberItem>(mine.applicantTab = Child(mine.gameObject, "applicantTab"), "Applicants", out mine.myPanel2, out mine.panelTrans2);
		// Applicant rows hide their selected marker and get accept and reject buttons instead.
		mine.button2.selected.gameObject.SetActive(false);
		Click(Button(mine.button2.gameObject, "accept"), mine.button2, "Accept");
		Click(Button(mine.button2.gameObject, "reject"), mine.button2, "Reject");
		// the inputs and texts of the panels that open over the list and my guild
		list.createName = Add<UIInput>(list.createPanel = Child(list.gameObject, "createPanel"), "createName");
		list.detailsPanel = Child(list.gameObject, "detailsPanel");
		// Each name must be a public UILabel field of GuildListPanel; otherwise GetField returns
		// null and SetValue throws a NullReferenceException.
		foreach (string f in "detailsHeader level guildMaster memberCount weekly motto".Split(' '))
			typeof(GuildListPanel).GetField(f).SetValue(list, Add<UILabel>(list.detailsPanel, f));
		mine.mottoEdit = Add<UIInput>(mine.mottoPanel = Child(mine.gameObject, "mottoPanel"), "mottoEdit");
		guildChat = Add<GuildChat>(mine.gameObject, "GuildChat");
		foreach (Component c in new Component[] { guild, list, mine, guildChat }) Fill(c);
		Input(list.search, list, "OnSearch");
		Input(list.createName, list, "OnCreate");
		Input(guildChat.myInput, guildChat, "OnInput");
		Click(list.cxlJoinButton, list, "CxlJoin");
		// Button names come from the method names: Switch2Member gives memberButton, AddFriend
		// gives friendButton and Leave gives leaveButton. A missing child makes Find return null,
		// and .gameObject then throws.
		foreach (string m in "Leave Disband Promote Demote Kick Transfer Switch2Member Switch2Applicant AddFriend".Split(' '))
			Click(mine.transform.Find(m.Replace("Switch2", "").Replace("Add", "").ToLower() + "Button").gameObject, mine, m);
		Click(Button(mine.mottoPanel, "ok"), mine, "UpdateMotto");
		UIEventListener.Get(list.createButton).onClick = go => list.createPanel.SetActive(true);
		UIEventListener.Get(mine.mottoButton).onClick = go => mine.mottoPanel.SetActive(true);
		foreach (GameObject popup in new[] { list.detailsPanel, list.createPanel, mine.mottoPanel }) CloseBtn(popup);
		UIEventListener.Get(Button(mine.gameObject, "chatButton")).onClick = go => guildChat.gameObject.SetActive(!guildChat.gameObject.activeSelf);
		// Both main panels start hidden too, so neither shows until something activates it.
		foreach (GameObject go in new[] { list.createPanel, list.detailsPanel, mine.mottoPanel, mine.applicantTab, guildChat.gameObject, list.gameObject, mine.gameObject }) go.SetActive(false);

		// a row template in a scrolled list 3 rows high
		static T Row<T>(GameObject parent, string name, out UIPanel p, out Transform t) where T : Component
		{
			t = (p = Add<UIPanel>(parent, name)).transform;
			// A 400 by 270 clip region fits three rows of 90.
			p.baseClipRegion = new Vector4(0, 0, 400, 270);
			p.gameObject.AddComponent<UIScrollView>();
			T row = Add<T>(p.gameObject, "Row");
			Fill(row);
			return row;
		}

		// Binds on + "Change" and on + "Submit", so OnSearch binds OnSearchChange and
		// OnSearchSubmit.
		static void Input(UIInput input, MonoBehaviour target, string on)
		{
			input.onChange.Add(new EventDelegate(target, on + "Change"));
			input.onSubmit.Add(new EventDelegate(target, on + "Submit"));
		}
	}
}
