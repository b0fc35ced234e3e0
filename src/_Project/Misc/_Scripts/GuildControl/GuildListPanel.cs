/*
 * Lists guilds from GameServer.GuildSearched in a scrolling panel that reuses a small pool of
 * rows, and handles search, creation, joining and cancelling an application. The pool is built on
 * the first list reply; after that, Update moves a start index as the panel scrolls and rebinds
 * the rows. Every server call shows the loading overlay, and its callback hides it. canApply is
 * computed when the list arrives and changed by join, cancel and create, and decides whether rows
 * offer a join button.
 */
using UnityEngine;
using System.Linq;
using ZallaDexLogin;

public class GuildListPanel : MBehaviour
{
    public static GuildListPanel Instance;
    
    public GuildListItem button;
    /// <summary>
    /// Stays 0 until InitButtons runs, which keeps Update idle until then.
    /// </summary>
    int buttonCount;
    GuildListItem[] buttons;
    
    public UIPanel myPanel;
    public Transform panelTrans;
    public float rowHeight = 90;
    /// <summary>
    /// Index into GuildSearched of the guild shown in the top pooled row.
    /// </summary>
    int start;

    bool buttonInited;
    
    public UIInput search;
    public UIInput createName;
    public GameObject createPanel;
    public GameObject createButton;
    public GameObject backButton;
    public GameObject cxlJoinButton;

    public GameObject detailsPanel;
    public UILabel detailsHeader;
    public UILabel level;
    public UILabel guildMaster;
    public UILabel memberCount;
    public UILabel weekly;
    public UILabel motto;
    
    /// <summary>
    /// Gem price of creating a guild, checked before the request and charged after success.
    /// </summary>
    int CreateGuildGem = 100;
    
    bool canApply = true;
    bool showRank = true;
    
    void Awake()
    {
        Instance = this;
    }
    
    void OnEnable()
    {
        ReloadButtons();
        Loading.Show(false);
        GameServer.guildQuery(GuildAction.list, OnListReceived);
    }
    
    void ReloadButtons()
    {
        // isClerk uses the same full-member test as GuildControl.
        bool isClerk = GameServer.playerInfo.guildID > 0 && GameServer.playerInfo.guildRole > Guild.Applicant && GameServer.playerInfo.guildRole < Guild.Left;
        bool isApplying = GameServer.playerInfo.guildID > 0 && GameServer.playerInfo.guildRole == Guild.Applicant;

        // Create is offered only to players outside any guild or application, and only more than
        // 24 hours after guildTime.
        createButton.SetActive(!isClerk && !isApplying && (GameServer.ServerTime - GameServer.playerInfo.guildTime).TotalHours > 24);
        backButton.SetActive(isClerk);
        cxlJoinButton.SetActive(isApplying);
        GuildControl.Instance.subject.text = TextLocalization.Language.text("guild");
    }
    
    void OnListReceived(string error, string message) {
        Loading.Hide();

        // Players may apply with no guild, or when they left more than 24 hours ago.
        canApply = GameServer.playerInfo.guildID == 0 || (GameServer.playerInfo.guildRole == Guild.Left && (GameServer.ServerTime - GameServer.playerInfo.guildTime).TotalHours > 24);
        
        if (!buttonInited) {
            InitButtons();
        } else {
            ResetPosition();
        }
        
        for (int i=0; i<buttons.Length; i++) {
            if (GameServer.GuildSearched.Length > i) {
                buttons[i].Setup(GameServer.GuildSearched[i], canApply, showRank?1+i:0);
            } else {
                buttons[i].SetActive(false);
            }
        }
    }
    
    void InitButtons() {
        
        // Enough rows to fill the clip height plus two spares; with a 600-high clip and rowHeight
        // 90, ceil(6.67)+2 gives 9.
        buttonCount = Mathf.CeilToInt(myPanel.baseClipRegion.w / rowHeight) + 2;
        buttons = new GuildListItem[buttonCount];
        buttons[0] = button;
        for (int i=1; i<buttons.Length; i++) {
            // Copies of the template row, which is buttons[0], stack downward one rowHeight apart.
            buttons[i] = Instantiate(button);
            buttons[i].transform.parent = button.transform.parent;
            buttons[i].transform.localScale = button.transform.localScale;
            buttons[i].transform.localPosition = button.transform.localPosition + Vector3.up * rowHeight * (-i);
        }
        
        buttonInited = true;
    }

    void ResetPosition() {
        // Undoes each flip in turn, so the panel is back at the top with start 0 before rows are
        // bound from index 0.
        while (start > 0) {
            start--;
            panelTrans.localPosition += new Vector3(0, rowHeight, 0);
            myPanel.clipOffset -= new Vector2(0, rowHeight);
        }
    }
    
    void Refresh() {
        for (int i=0; i<buttons.Length; i++) {
            if (i<GameServer.GuildSearched.Length)
                buttons[i].Setup(GameServer.GuildSearched[i+start], canApply, showRank?1+i+start:0);
        }
    }
    
    void Update() {
        if (buttonCount == 0) return;
        // With rowHeight 90, an offset above 225 moves the window down one guild when more data
        // lies below, and an offset under 135 moves it up when start is above 0.
        if (start+buttonCount < GameServer.GuildSearched.Length
            && panelTrans.localPosition.y > rowHeight*2.5f) {
            flipDown();
        } else if (start > 0
                   && panelTrans.localPosition.y < rowHeight*1.5f) {
            flipUp();
        }
    }
    
    void flipDown() {
        start++;
        Refresh();
        // Moving the panel back one row while shifting the clip offset the other way keeps the
        // content still on screen, while each row now shows the next guild.
        panelTrans.localPosition -= new Vector3(0, rowHeight, 0);
        myPanel.clipOffset += new Vector2(0, rowHeight);
    }
    
    void flipUp() {
        start--;
        Refresh();
        panelTrans.localPosition += new Vector3(0, rowHeight, 0);
        myPanel.clipOffset -= new Vector2(0, rowHeight);
    }
    
    public void OnSearchChange()
    {
        if (search.value.Contains('\n'))
            OnSearchSubmit();
    }
    
    public void OnSearchSubmit()
    {
        search.value = search.value.Replace("\n", string.Empty);
        Loading.Show(false);
        GameServer.guildQuery(GuildAction.search, search.value, OnGuildSearched);
    }
    
    void OnGuildSearched(string error, string message) {
        Loading.Hide();
        
        // Same rewind as ResetPosition before the search results are bound.
        while (start > 0) {
            start--;
            panelTrans.localPosition += new Vector3(0, rowHeight, 0);
            myPanel.clipOffset -= new Vector2(0, rowHeight);
        }
        
        if (error == null) {
            for (int i=0; i<buttons.Length; i++) {
                if (GameServer.GuildSearched.Length > i) {
                    // Search results show no rank number.
                    buttons[i].Setup(GameServer.GuildSearched[i], canApply, 0);
                } else {
                    buttons[i].SetActive(false);
                }
            }
        } else {
            // A failed search leaves the list empty.
            for (int i=0; i<buttons.Length; i++) {
                buttons[i].SetActive(false);
            }
        }
    }
    
    public void OnCreateChange()
    {
        // Names are capped at 20 characters, and a newline submits.
        if (createName.value.Length > 20)
            createName.value = createName.value.Substring(0, 20);
        
        if (createName.value.Contains('\n'))
            OnCreateSubmit();
    }
    
    public void OnCreateSubmit()
    {
        createName.value = createName.value.Replace("\n", string.Empty);
        // Gems are checked first, then the name; neither failure calls the server.
        if (P7ASave.instance.gem < CreateGuildGem) {
            TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
            return;
        }
        if ( createName.value == string.Empty ) {
            TextEffect.Notice(TextLocalization.Language.text("yourName"));
            return;
        }
        Loading.Show(false);
        // Creation first sends a request to earn 10000 coin; OnGetMoney sends the create request
        // only if that succeeds.
        GameServer.statsQuery(new StatsQuery(StatsAction.earn, "coin", 10000), OnGetMoney);
        createPanel.SetActive(false);
    }
    
    void OnGetMoney(string err, string message) {
        if (err != null) {
            Loading.Hide();
            TextEffect.Notice(TextLocalization.Language.text("reportFail"));
            return;
        }
        GameServer.guildQuery(GuildAction.create, createName.value, OnGuildCreated);
    }
    
    void OnGuildCreated(string error, string message) {
        Loading.Hide();
        if (error != null) {
            // A failed create sends a spend of the same 10000 coin to reverse the earn, ignoring
            // the reply.
            GameServer.statsQuery(new StatsQuery(StatsAction.spend, "coin", 10000), IgnoreReply);
            TextEffect.Notice(TextLocalization.Language.text("reportFail"));
            return;
        }
        
        canApply = false;
        // The gem price is charged both on the server and in the local save, then GuildControl
        // switches to the player's guild view.
        GameServer.statsQuery(new StatsQuery(StatsAction.spend, "gem", CreateGuildGem), IgnoreReply);
        P7ASave.pay (InGameCurrency.gem, CreateGuildGem);
        GuildControl.Instance.GuildList.SetActive (false);
        GuildControl.Instance.MyGuild.SetActive (true);
    }
    
    void IgnoreReply(string err, string  message) {
    }
    
    public void JoinGuild(int guildID)
    {
        Loading.Show(false);
        GameServer.guildQuery(GuildAction.join, guildID, OnGuildApplied);
    }
    
    void OnGuildApplied(string error, string message) {
        Loading.Hide();
        if (error != null) return;
        
        // After applying, rows are rebound with canApply false, so their join buttons hide.
        canApply = false;
        ReloadButtons();
        Refresh();
    }
    
    public void CxlJoin()
    {
        Loading.Show(false);
        GameServer.guildQuery(GuildAction.cxlJoin, OnCxlJoin);
    }
    
    void OnCxlJoin(string error, string message) {
        Loading.Hide();
        if (error != null) return;
        
        // Cancelling restores canApply, so rows offer joining again.
        canApply = true;
        ReloadButtons();
        Refresh();
    }

    public void ShowGuildDetails(Guild guild)
    {
        level.text = guild.level.ToString();
        guildMaster.text = guild.guildMaster.Split('|')[0];
        memberCount.text = guild.memberCount.ToString() + "/36";
        // Shows guild.rank with thousands separators.
        weekly.text = guild.rank.ToString("N0");
        motto.text = guild.motto;
        detailsHeader.text = guild.guildName;
        detailsPanel.SetActive(true);
    }
}
