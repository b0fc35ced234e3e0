/*
 * Renders one row of a friend list from a ZallaDexLogin.Friend and turns its buttons into friend
 * requests. Setup fills in the nickname, a last-seen label and a portrait. It then picks which
 * action buttons show, based on the panel type and, for existing entries, the friendship value.
 * Each action shows the loading overlay and sends GameServer.friendQuery with the stored player
 * id. The shared OnModifyFinish hides the overlay and tells m_ManagerPanel to reload through
 * OnDataModify.
 */
using UnityEngine;
using System;
using ZallaDexLogin;

public class FriendButt : MonoBehaviour {
    public UILabel m_nickName;
    public UILabel m_level;
    public UILabel m_cooldown;
    public UITexture m_playerPic;
    public GameObject m_deleteButton;
    public GameObject m_inviteButton;
    public GameObject m_acceptButton;
    public GameObject m_refuseButton;
    public GameObject m_cancelButton;
    public GameObject m_sendMailButton;
    public GameObject m_ManagerPanel;
    
    /// <summary>
    /// Filled by Setup; m_playerID is the id that every friend action and the mail panel send.
    /// </summary>
    int m_playerID;
    string m_FbID;
    int m_friendship;
    string m_HeroType;
    string m_PetType;
    int m_PetLevel;
    
    public void Setup(ZallaDexLogin.Friend iData, FriendPanelType iType)
    {
        // Rows can be hidden by disable(), so Setup reactivates the row before filling it.
        if (!this.gameObject.activeSelf)
      	    this.gameObject.SetActive(true);
        m_playerID = iData.id;
        m_FbID  = iData.fbid;
        m_friendship = iData.friendship;
        m_HeroType = iData.hero.type;

        // Only the text before the first '|' of the nick is shown.
        string[] names = iData.nick.Split('|');
        if      (names.Length >=1)          m_nickName.text = names[0];
        
        // A lastSeen that is not before ServerTime shows the lessMinutes text rather than working
        // from a negative span.
        if (GameServer.ServerTime > iData.lastSeen) {
            TimeSpan span = GameServer.ServerTime - iData.lastSeen;
            if (span.TotalDays > 1) {
                // Convert.ToInt32 rounds to the nearest value, so 1.6 days shows 2 and 1.4 days
                // shows 1.
                int daysAgo = Convert.ToInt32(span.TotalDays);
                m_cooldown.text = daysAgo.ToString()+TextLocalization.Language.text("daysAgo");
            }else if (span.TotalHours > 1) {
                int hoursAgo = Convert.ToInt32(span.TotalHours);
                m_cooldown.text = hoursAgo.ToString()+TextLocalization.Language.text("hoursAgo");
            }else if (span.Minutes > 1) {
                int minutesAgo = span.Minutes;
                m_cooldown.text = minutesAgo.ToString()+TextLocalization.Language.text("minutesAgo");
            }else {
                m_cooldown.text = TextLocalization.Language.text("lessMinutes");
            }
        } else
            m_cooldown.text = TextLocalization.Language.text("lessMinutes");
        
        // The default portrait is set first so the row never keeps an earlier texture while the
        // Facebook picture loads; rows without an fbid keep it.
        m_playerPic.mainTexture = MjFriend.DefaultPortrait;
        if (!String.IsNullOrEmpty(iData.fbid))
            GameServer.LoadFbProfilePic(iData.fbid, OnLoadFbPicture);
        
        // Each branch sets all six action buttons, since a row set up again keeps visibility from
        // its last Setup. In Existing, friendship 0 shows accept and refuse, 1 shows the invite
        // button wired to accept, and 2 shows delete and mail; any other value changes nothing.
        if (iType==FriendPanelType.Existing) {
            switch (iData.friendship) {
            case 0:
                m_deleteButton.SetActive(false);
                m_inviteButton.SetActive(false);
                m_acceptButton.SetActive(true);
                m_refuseButton.SetActive(true);
                m_cancelButton.SetActive(false);
                m_sendMailButton.SetActive(false);
                break;
            case 1:
                m_deleteButton.SetActive(false);
                m_inviteButton.SetActive(true);
                m_acceptButton.SetActive(false);
                m_refuseButton.SetActive(false);
                m_cancelButton.SetActive(false);
                m_sendMailButton.SetActive(false);
                // The invite button's first NGUI onClick delegate is retargeted by method name, so
                // here it sends confirm; the Search branch sets it back to OnInviteButtonClick.
                m_inviteButton.GetComponent<UIButton>().onClick[0].methodName = "OnAcceptButtonClick";break;
            case 2:
                m_deleteButton.SetActive(true);
                m_inviteButton.SetActive(false);
                m_acceptButton.SetActive(false);
                m_refuseButton.SetActive(false);
                m_cancelButton.SetActive(false);
                m_sendMailButton.SetActive(true);
                break;
            }
        }else if (iType==FriendPanelType.Search) {
            m_deleteButton.SetActive(false);
            m_inviteButton.SetActive(true);
            m_acceptButton.SetActive(false);
            m_refuseButton.SetActive(false);
            m_cancelButton.SetActive(false);
            m_sendMailButton.SetActive(false);
            m_inviteButton.GetComponent<UIButton>().onClick[0].methodName = "OnInviteButtonClick";
        }else if (iType==FriendPanelType.Invite) {
            m_deleteButton.SetActive(false);
            m_inviteButton.SetActive(false);
            m_acceptButton.SetActive(false);
            m_refuseButton.SetActive(false);
            m_cancelButton.SetActive(true);
            m_sendMailButton.SetActive(false);
        }else if (iType==FriendPanelType.Battle) {
            m_deleteButton.SetActive(false);
            m_inviteButton.SetActive(false);
            m_acceptButton.SetActive(false);
            m_refuseButton.SetActive(false);
            m_cancelButton.SetActive(false);
            m_sendMailButton.SetActive(false);
        }
    }
    
    public void disable() {
        this.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// SendMail reads its target from this static field, so the field must be set before the panel
    /// opens.
    /// </summary>
    public void OnMailButtonClick() {
        SendMail.sendID = m_playerID;
        OpenPanelButton.Open(ExistFriendPanel.SendMail);
        
    }
    
    public void OnDelButtonClick() {
        ConfirmationWindow.Create(TextLocalization.Language.text("askDeleteFriend"), OnDeleteCheck);
    }
    public void OnDeleteCheck(bool confirm) {
        if (confirm) {
            Loading.Show(false);
            GameServer.friendQuery(FriendAction.delete, m_playerID.ToString(), OnModifyFinish);
        }
    }
    
    public void OnInviteButtonClick() {
        Loading.Show(false);
        GameServer.friendQuery(FriendAction.add, m_playerID.ToString(), OnModifyFinish);
    }

    public void OnAcceptButtonClick() {
        Loading.Show(false);
        GameServer.friendQuery(FriendAction.confirm, m_playerID.ToString(), OnModifyFinish);
    }

    /// <summary>
    /// Refusing a request uses the same confirmation and delete request as removing a friend.
    /// </summary>
    public void OnRefuseButtonClick() {
        ConfirmationWindow.Create(TextLocalization.Language.text("askDeleteFriend"), OnDeleteCheck);
    }
    
    public void OnCancelButtonClick() {
        Loading.Show(false);
        GameServer.friendQuery(FriendAction.cxlAdd, m_playerID.ToString(), OnModifyFinish);
    }
    
    /// <summary>
    /// Shared completion for delete, add, confirm and cxlAdd; the manager panel is told to reload
    /// even after an error, once the failure notice is shown.
    /// </summary>
    void OnModifyFinish(string error, string message) {
        Loading.Hide();
        if (error != null)
            TextEffect.Notice(TextLocalization.Language.text("reportFail"));
        m_ManagerPanel.SendMessage("OnDataModify");
    }
    
    /// <summary>
    /// An error falls back to the default portrait.
    /// </summary>
    private void OnLoadFbPicture(string error, Texture2D pic) {
        if (error == null)
            m_playerPic.mainTexture = pic;
        else
            m_playerPic.mainTexture = MjFriend.DefaultPortrait;
    }
}
