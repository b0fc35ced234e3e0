using UnityEngine;

public static partial class Scene
{
	// the menu's friend panel: three lists, a tab for each, and the send-mail panel a friend's row opens
	public static SearchFriendPanel searchFriends;
	public static InviteFriendPanel inviteFriends;
	public static ExistFriendPanel friends;
	public static SendMail sendMail;

	static void BuildFriends()
	{
		// Made by BuildLoading's loop over the menu's panel fields, so this must run after it.
		GameObject panel = menu.m_FriendPanel;
		sendMail = Add<SendMail>(panel, "SendMail");
		sendMail.gameObject.SetActive(false);
		// receiverID and coin are created by this Fill, so they are hooked up after it.
		Fill(sendMail);
		sendMail.receiverID.onChange.Add(new EventDelegate(sendMail, "FixID"));
		sendMail.coin.onChange.Add(new EventDelegate(sendMail, "FixCoin"));
		// sendMail must exist first, because FriendList hands it to the friend list.
		searchFriends = FriendList<SearchFriendPanel>(panel);
		inviteFriends = FriendList<InviteFriendPanel>(panel);
		friends = FriendList<ExistFriendPanel>(panel);
		Click(Button(sendMail.gameObject, "sendButton"), sendMail, "Send");
		Click(Button(searchFriends.gameObject, "searchButton"), searchFriends, "OnSearchButtonClick");
		// a tab shows its list and hides the others; the friend list is shown when the panel opens
		GameObject[] lists = { searchFriends.gameObject, inviteFriends.gameObject, friends.gameObject };
		string[] tabs = { "SearchTab", "InviteTab", "FriendTab" };
		for (int i = 0; i < lists.Length; i++)
		{
			// A copy per pass, so each tab's handler keeps its own list.
			GameObject shown = lists[i];
			UIEventListener.Get(Button(panel, tabs[i])).onClick = go => { foreach (GameObject list in lists) list.SetActive(list == shown); };
		}
		friends.gameObject.SetActive(true);
		CloseBtn(sendMail.gameObject);
	}

	// a closed list: its scroll view holds six row templates whose buttons call FriendButt by name
	static T FriendList<T>(GameObject parent) where T : MonoBehaviour
	{
		// The fields are found by name. If the type lacks one, this throws, and the length of the
		// rows comes from the type's own buttons array.
		T list = Add<T>(parent, typeof(T).Name);
		list.gameObject.SetActive(false);
		UIPanel view = Add<UIPanel>(list.gameObject, "m_DataScrollView");
		view.gameObject.AddComponent<UIScrollView>();
		typeof(T).GetField("m_DataScrollView").SetValue(list, view.gameObject);
		typeof(T).GetField("myPanel").SetValue(list, view);
		typeof(T).GetField("panelTrans").SetValue(list, view.transform);
		FriendButt[] rows = (FriendButt[])typeof(T).GetField("buttons").GetValue(list);
		for (int i = 0; i < rows.Length; i++)
		{
			FriendButt r = rows[i] = Add<FriendButt>(view.gameObject, "row" + i);
			// Set before Fill(r), so the row keeps its manager panel.
			r.m_ManagerPanel = list.gameObject;
			Fill(r);
			foreach (var (b, method) in new[] { (r.m_deleteButton, "OnDelButtonClick"), (r.m_inviteButton, "OnInviteButtonClick"), (r.m_acceptButton, "OnAcceptButtonClick"), (r.m_refuseButton, "OnRefuseButtonClick"), (r.m_cancelButton, "OnCancelButtonClick"), (r.m_sendMailButton, "OnMailButtonClick") })
				Click(b, r, method);
		}
		if (list is ExistFriendPanel p) p.m_SendMailPanel = sendMail.gameObject;
		// Filled last, so the fields set above stay.
		Fill(list);
		return list;
	}
}
