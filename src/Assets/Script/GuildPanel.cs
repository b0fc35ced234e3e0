/*
 * Runs the guild screen. On enable it asks GameServer for the member list, then fills the header
 * labels and two scrolling lists, one for members and one for applicants. Each list is drawn by a
 * small pool of reused GuildMemberItem rows. Update tracks how far each list has been dragged and
 * shifts its pool one row at a time. Role-gated buttons are set by ReloadButtons and MemberMgnt.
 * Each management action asks for confirmation, sends a guild query, then redraws through
 * OnMemberLoaded.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using ZallaDexLogin;

public class GuildPanel: MBehaviour {

	public static GuildPanel Instance;
	/// <summary>
	/// Maps each of the five guild role constants to a string key.
	/// </summary>
	public static Dictionary<int, string> roleString = new Dictionary<int, string>
	{
		{Guild.Applicant,"applicant"},
		{Guild.Member,"member"},
		{Guild.Officer,"officer"},
		{Guild.GuildMaster,"guildpresident"},
		{Guild.Left,"left"}
	};
	public UILabel level;
	public UILabel guildMaster;
	public UILabel memberCount;
	public UILabel weekly;
	public UILabel motto;
	
	public GuildMemberItem button;
	/// <summary>
	/// Size of the member row pool; it stays 0 until InitButtons runs, and Update uses that to skip
	/// scrolling before the lists exist.
	/// </summary>
	int buttonCount = 0;
	GuildMemberItem[] buttons;
	bool buttonInited = false;
	
	public UIPanel myPanel;
	public Transform panelTrans;
	/// <summary>
	/// Index in members shown by the first pooled row; each flip moves it by one.
	/// </summary>
	int start = 0;
	public float rowHeight = 60;
	
	public GuildMemberItem button2;
	int buttonCount2 = 0;
	GuildMemberItem[] buttons2;
	
	public UIPanel myPanel2;
	public Transform panelTrans2;
	int start2 = 0;
	public float rowHeight2 = 60;
	
	public UIInput mottoEdit;
	public GameObject mottoPanel;

	public GameObject mottoButton;
	public GameObject memberButton;
	public GameObject applicantButton;
	public GameObject leaveButton;
	public GameObject disbandButton;
	
	public GameObject promoteButton;
	public GameObject demoteButton;
	public GameObject kickButton;
	public GameObject transferButton;
	public GameObject friendButton;
	
	public GameObject memberTab;
	public GameObject applicantTab;
	/// <summary>
	/// True while the applicant tab is shown; ReloadButtons uses it to offer the button for the
	/// other tab.
	/// </summary>
	bool seeinApplicant = false;

	void Awake(){
		Instance = this;
	}
	
	void OnEnable ()
	{
		Loading.Show(false);
		// The reply arrives in OnMemberLoaded, which hides the loading overlay and fills both
		// lists.
		GameServer.guildQuery (GuildAction.memberList, GameServer.playerInfo.guildID, OnMemberLoaded);
		ReloadButtons();
	}
	
	void ReloadButtons(){
		// Only the guild master can edit the motto or disband, and the master is the one role not
		// offered Leave. Masters and officers get a tab button pointing at the list not currently
		// shown. Per-member action buttons stay hidden until MemberMgnt selects someone.
		mottoButton.SetActive(GameServer.playerInfo.guildRole == Guild.GuildMaster);
		leaveButton.SetActive (GameServer.playerInfo.guildRole != Guild.GuildMaster);
		disbandButton.SetActive (GameServer.playerInfo.guildRole == Guild.GuildMaster);
		memberButton.SetActive((GameServer.playerInfo.guildRole == Guild.GuildMaster || GameServer.playerInfo.guildRole == Guild.Officer) && seeinApplicant);
		applicantButton.SetActive((GameServer.playerInfo.guildRole == Guild.GuildMaster || GameServer.playerInfo.guildRole == Guild.Officer) && !seeinApplicant);
		promoteButton.SetActive(false);
		demoteButton.SetActive(false);
		kickButton.SetActive(false);
		transferButton.SetActive(false);
		friendButton.SetActive(false);
	}
	
	void InitButtons ()
	{
		// The pool covers the visible height (the clip region's w component) plus two spare rows
		// for recycling; with a 400 clip height and rowHeight 60, ceil(6.67) is 7, plus 2 gives 9
		// rows.
		buttonCount = Mathf.CeilToInt(myPanel.baseClipRegion.w / rowHeight) + 2;
		buttons = new GuildMemberItem[buttonCount];
		
		// The scene's template row is reused as row 0; clones go under the same parent, each
		// rowHeight further down.
		buttons [0] = button;

		for (int i=1; i<buttons.Length; i++) {
			buttons [i] = GameObject.Instantiate (button);
			buttons [i].transform.parent = button.transform.parent;
			buttons [i].transform.localScale = button.transform.localScale;
			buttons [i].transform.localPosition = button.transform.localPosition + Vector3.up * rowHeight * (-i);
		}
		
		buttonCount2 = Mathf.CeilToInt(myPanel2.baseClipRegion.w / rowHeight2) + 2;
		buttons2 = new GuildMemberItem[buttonCount2];
		
		buttons2[0] = button2;
		
		for (int i=1; i<buttons2.Length; i++) {
			buttons2 [i] = GameObject.Instantiate (button2);
			buttons2 [i].transform.parent = button2.transform.parent;
			buttons2 [i].transform.localScale = button2.transform.localScale;
			buttons2 [i].transform.localPosition = button2.transform.localPosition + Vector3.up * rowHeight2 * (-i);
		}
		
		buttonInited = true;
	}
	
	ZallaDexLogin.GuildMember[] members;
	ZallaDexLogin.GuildMember[] applicants;
	/// <summary>
	/// Undoes every earlier flip on both lists, one row per step, until start and start2 are 0, so
	/// a new list is drawn from its top.
	/// </summary>
	void ResetPosition(){
		while(start>0){
			start--;
			panelTrans.localPosition += new Vector3 (0, rowHeight, 0);
			myPanel.clipOffset -= new Vector2(0,rowHeight);
		}
		while(start2>0){
			start2--;
			panelTrans2.localPosition += new Vector3 (0, rowHeight2, 0);
			myPanel2.clipOffset -= new Vector2(0,rowHeight2);
		}
	}
	
	/// <summary>
	/// Also called with null arguments after promote, demote, transfer and kick; it then redraws
	/// from GameServer.GuildDetails as it stands. On error it returns right after hiding the
	/// overlay and leaves the previous list on screen.
	/// </summary>
	void OnMemberLoaded(string error, string message){
		Loading.Hide ();
		if (error != null)
						return;
		
		// Falls back to the localized guild text when the guild name is null or empty.
		GuildControl.Instance.subject.text = GameServer.playerInfo.guildName == null || GameServer.playerInfo.guildName == string.Empty ? TextLocalization.Language.text("guild") : GameServer.playerInfo.guildName;
		level.text = GameServer.GuildDetails.level.ToString ();
		// Keeps only the part of the master's name before the first '|'.
		guildMaster.text = GameServer.GuildDetails.guildMaster.Split('|')[0];
		memberCount.text = GameServer.GuildDetails.memberCount.ToString () + "/36";
		// N0 adds group separators and drops decimals, e.g. 12345 shows as 12,345 in an English
		// culture.
		weekly.text = GameServer.GuildDetails.rank.ToString ("N0");
		motto.text = GameServer.GuildDetails.motto;
		
		// A non-empty motto is the only thing that overwrites the edit box, so an empty motto
		// keeps the text typed before.
		if (GameServer.GuildDetails.motto != null) {
						if (GameServer.GuildDetails.motto != string.Empty) {
								mottoEdit.value = GameServer.GuildDetails.motto;
						}
				}

		// Roles strictly between 0 and 99 count as members and role 0 as applicants; any other
		// role value is in neither list.
		members = GameServer.GuildDetails.members.Where (x=>x.role>0 && x.role<99).ToArray();
		applicants = GameServer.GuildDetails.members.Where (x=>x.role==0).ToArray();
		// The pools are built on the first reply; later replies reset the scroll position instead.
		if (!buttonInited)
			InitButtons ();
		else{
			ResetPosition();
		}
		
		// Rows past the end of the list are hidden; with 3 members and a pool of 9, rows 3 to 8
		// are switched off.
		for(int i=0; i<buttons.Length;i++){
			if(members.Length>i){
				buttons[i].Setup (members[i]);
			}
			else{
				buttons[i].SetActive(false);
			}
		}
		
		for(int i=0; i<buttons2.Length;i++){
			if(applicants.Length>i){
				buttons2[i].Setup (applicants[i]);
			}
			else{
				buttons2[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Row i shows member i + start. flipDown only runs while start + buttonCount &lt;
	/// members.Length, so the index stays in range.
	/// </summary>
	void Refresh ()
	{
		for (int i=0; i<buttons.Length; i++) {
			buttons [i].Setup (members [i + start]);
		}
	}
	
	void Refresh2 ()
	{
		for (int i=0; i<buttons2.Length; i++) {
			buttons2 [i].Setup (applicants [i + start2]);
		}
	}
	
	void Update ()
	{
		// With rowHeight 60, dragging above y 150 flips down and puts the panel back near 90,
		// still above the flip-up threshold of 90. Dragging below 90 flips up and lands under 150.
		// Neither flip therefore triggers the other at once.
		if (buttonCount > 0) {
			if (start + buttonCount < members.Length) {
				if (panelTrans.localPosition.y > rowHeight * 2.5f) {
					flipDown ();
				}
			}
		
			if (start > 0) {
				if (panelTrans.localPosition.y < rowHeight * 1.5f) {
					flipUp ();
				}
			}
		}
		if (buttonCount2 > 0) {
			if (start2 + buttonCount2 < applicants.Length) {
				if (panelTrans2.localPosition.y > rowHeight2 * 2.5f) {
					flipDown2 ();
				}
			}
		
			if (start2 > 0) {
				if (panelTrans2.localPosition.y < rowHeight2 * 1.5f) {
					flipUp2 ();
				}
			}
		}
	}
	
	/// <summary>
	/// Moving the panel down a row and the clip offset up a row while start advances keeps the view
	/// in place while the rows are relabelled.
	/// </summary>
	void flipDown ()
	{
		start++;
		Refresh ();
		panelTrans.localPosition -= new Vector3 (0, rowHeight, 0);
		myPanel.clipOffset += new Vector2(0,rowHeight);
	}
	void flipUp ()
	{
		start--;
		Refresh ();
		panelTrans.localPosition += new Vector3 (0, rowHeight, 0);
		myPanel.clipOffset -= new Vector2(0,rowHeight);
	}
	void flipDown2 ()
	{
		start2++;
		Refresh2 ();
		panelTrans2.localPosition -= new Vector3 (0, rowHeight2, 0);
		myPanel2.clipOffset += new Vector2(0,rowHeight2);
	}
	void flipUp2 ()
	{
		start2--;
		Refresh2 ();
		panelTrans2.localPosition += new Vector3 (0, rowHeight2, 0);
		myPanel2.clipOffset -= new Vector2(0,rowHeight2);
	}
	
	/// <summary>
	/// Sends the edit box text as the new motto; the label only changes in OnMottoUpdated after a
	/// successful reply.
	/// </summary>
	public void UpdateMotto(){
		Loading.Show (false);
		GameServer.guildQuery (GuildAction.motto, GameServer.GuildDetails.guildID,mottoEdit.value,OnMottoUpdated);
	}
	
	void OnMottoUpdated(string error, string message){
		Loading.Hide ();
		if (error != null)
			return;
		mottoPanel.SetActive (false);
		motto.text = mottoEdit.value;
	}
	
	public void AcceptApplicant(int memberID){
		Loading.Show (false);
		GameServer.guildQuery (GuildAction.approve, GameServer.GuildDetails.guildID, memberID, OnApplicantProcessed);
	}
	
	public void RejectApplicant(int memberID){
		Loading.Show (false);
		GameServer.guildQuery (GuildAction.reject, GameServer.GuildDetails.guildID, memberID, OnApplicantProcessed);
	}
	
	/// <summary>
	/// On success the overlay stays up until OnMemberLoaded hides it. The empty check uses the
	/// applicants array held when this callback runs.
	/// </summary>
	void OnApplicantProcessed(string error, string message){
		if (error != null){
			Loading.Hide();
			return;
		}
		GameServer.guildQuery (GuildAction.memberList, GameServer.playerInfo.guildID, OnMemberLoaded);
		if(applicants.Length == 0){
			Switch2Member();
		}
	}
	
	public void Switch2Applicant(){
		applicantTab.SetActive(true);
		memberTab.SetActive(false);
		seeinApplicant = true;
		ReloadButtons();
	}
	
	public void Switch2Member(){
		applicantTab.SetActive(false);
		memberTab.SetActive(true);
		seeinApplicant = false;
		ReloadButtons();
	}
	
	/// <summary>
	/// Leave and Disband both ask first; on success GuildControl swaps the guild screen for the
	/// guild list.
	/// </summary>
	public void Leave(){
		ConfirmationWindow.Create(TextLocalization.Language.text("ExitAlliance"),delegate(bool confirm){
			if(confirm){
				Loading.Show(false);
				// Unlike disband, the leave query carries no guild id.
				GameServer.guildQuery (GuildAction.leave, (err,message)=>{
					Loading.Hide ();
					if (err != null)
						return;
					GuildControl.Instance.MyGuild.SetActive(false);
					GuildControl.Instance.GuildList.SetActive(true);
				});
			}
		});
	}
	
	public void Disband(){
		ConfirmationWindow.Create(TextLocalization.Language.text("DisbandAlliance"),delegate(bool confirm){
			if(confirm){
				Loading.Show(false);
				GameServer.guildQuery (GuildAction.disband, GameServer.playerInfo.guildID, (err,message)=>{
					Loading.Hide ();
					if (err != null)
						return;
					GuildControl.Instance.MyGuild.SetActive(false);
					GuildControl.Instance.GuildList.SetActive(true);
				});
			}
		});
	}
	
	GuildMember selectedMember;
	/// <summary>
	/// Plain members return before anything changes, including the friend button. Otherwise all
	/// four action buttons are hidden and then enabled by rule. A selected member can be kicked by
	/// officers and the master, but only the master can promote. A selected officer can be demoted
	/// or given mastership by the master, and an officer may demote themself. Selecting the master
	/// or an applicant enables no action.
	/// </summary>
	public void MemberMgnt(GuildMember _member){
		if (GameServer.playerInfo.guildRole == Guild.Member)
			return;
		
		promoteButton.SetActive(false);
		demoteButton.SetActive(false);
		kickButton.SetActive(false);
		transferButton.SetActive(false);
		
		selectedMember = _member;
		if (selectedMember.role == Guild.Member) {//promote, kick
			if (GameServer.playerInfo.guildRole == Guild.GuildMaster){
				promoteButton.SetActive(true);
			}
			kickButton.SetActive(true);
		} else if (selectedMember.role == Guild.Officer) {//demote, transfer
			if (GameServer.playerInfo.guildRole == Guild.GuildMaster) {
				demoteButton.SetActive (true);
				transferButton.SetActive (true);
			}
			else if(selectedMember.id == GameServer.playerInfo.id){
				demoteButton.SetActive(true);
			}
		}
		// Friend is offered only for someone other than the player who is in neither the friend
		// list nor the invite list.
		friendButton.SetActive (selectedMember.id != GameServer.playerInfo.id && !(GameServer.FriendList.Any (x => x.id == selectedMember.id) || GameServer.InviteList.Any(x=>x.id == selectedMember.id)));
	}
	
	public void Promote(){
		// The prompt puts the member's name, cut at the first '|', between two localized
		// fragments. On success the list is redrawn and the action buttons are hidden.
		ConfirmationWindow.Create(TextLocalization.Language.text("pe1") + selectedMember.nick.Split('|')[0] + TextLocalization.Language.text("pe2"),delegate(bool confirm){
			if(confirm){
				Loading.Show(false);
				GameServer.guildQuery (GuildAction.promote, GameServer.playerInfo.guildID, selectedMember.id, (err,message)=>{
					Loading.Hide ();
					if (err != null)
						return;
					OnMemberLoaded(null,null);
					promoteButton.SetActive(false);
					demoteButton.SetActive(false);
					kickButton.SetActive(false);
					transferButton.SetActive(false);
				});
			}
		});
	}
	
	public void Demote(){
		// The prompt ends with a full-width question mark instead of a second localized fragment.
		ConfirmationWindow.Create(TextLocalization.Language.text("de1") + selectedMember.nick.Split('|')[0] + "？",delegate(bool confirm){
			if(confirm){
				Loading.Show(false);
				GameServer.guildQuery (GuildAction.demote, GameServer.playerInfo.guildID, selectedMember.id, (err,message)=>{
					Loading.Hide ();
					if (err != null)
						return;
					OnMemberLoaded(null,null);
					promoteButton.SetActive(false);
					demoteButton.SetActive(false);
					kickButton.SetActive(false);
					transferButton.SetActive(false);
				});
			}
		});
	}
	
	public void Transfer(){
		ConfirmationWindow.Create(TextLocalization.Language.text("tr1") + selectedMember.nick.Split('|')[0] + TextLocalization.Language.text("tr2"),delegate(bool confirm){
			if(confirm){
				Loading.Show(false);
				GameServer.guildQuery (GuildAction.transfer, GameServer.playerInfo.guildID, selectedMember.id, (err,message)=>{
					Loading.Hide ();
					if (err != null)
						return;
					OnMemberLoaded(null,null);
					promoteButton.SetActive(false);
					demoteButton.SetActive(false);
					kickButton.SetActive(false);
					transferButton.SetActive(false);
				});
			}
		});
	}
	
	public void Kick(){
		ConfirmationWindow.Create(TextLocalization.Language.text("kk1") + selectedMember.nick.Split ('|')[0] + TextLocalization.Language.text("kk2"),delegate(bool confirm){
			if(confirm){
				Loading.Show(false);
				GameServer.guildQuery (GuildAction.kick, GameServer.playerInfo.guildID, selectedMember.id, (err,message)=>{
					Loading.Hide ();
					if (err != null)
						return;
					OnMemberLoaded(null,null);
					promoteButton.SetActive(false);
					demoteButton.SetActive(false);
					kickButton.SetActive(false);
					transferButton.SetActive(false);
				});
			}
		});
	}
	
	public void AddFriend(){
		ConfirmationWindow.Create(TextLocalization.Language.text("ad1") + selectedMember.nick.Split ('|')[0] + TextLocalization.Language.text("ad2"),delegate(bool confirm){
			if(confirm){
				Loading.Show(false);
				// The member id is sent as a string; on success the button is hidden so it can't
				// be pressed again for this selection.
				GameServer.friendQuery (FriendAction.add, selectedMember.id.ToString (), (err,message)=>{
					Loading.Hide ();
					if (err != null)
						return;
					friendButton.SetActive (false);
				});
			}
		});
	}
}
