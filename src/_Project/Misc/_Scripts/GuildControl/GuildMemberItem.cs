/*
 * Displays one guild member row and keeps a single selection shared by all rows through static
 * fields. A tap, meaning a press released without dragging, toggles the selection and opens member
 * management in GuildPanel. Setup reapplies the highlight when a row is rebound to the selected
 * member. Accept and Reject pass the member id to GuildPanel.
 */
using UnityEngine;
using ZallaDexLogin;

public class GuildMemberItem : MBehaviour
{
    /// <summary>
    /// Member id 0 means nothing is selected.
    /// </summary>
    static int SelectedMember;
    static GuildMemberItem HighlightedItem;
    
    public UILabel nick;
    public UILabel role;
    public UILabel score;
    public UILabel lastSeen;
    public UISprite selected;

    GuildMember member;

    bool isDragged;
    bool unselectable;
    
    void Awake()
    {
        // Rows whose selected sprite starts inactive ignore taps.
        unselectable = !selected.gameObject.activeSelf;
    }
    
    public void Setup( GuildMember _member ) {
        member = _member;
        
        if (nick != null)			nick.text = member.nick.Split('|')[0];
        // member.role indexes GuildPanel.roleString to pick the localization key.
        if (role != null)			role.text = TextLocalization.Language.text( GuildPanel.roleString[ member.role ] );
        if (score != null)			score.text = member.score.ToString("N0");
        if (lastSeen != null)		lastSeen.text = TextLocalization.Language.timeSince( member.loginTime );
        
        if (member.id == SelectedMember) {
            HighlightedItem = this;
            selected.enabled = true;
        } else {
            selected.enabled = false;
        }

        SetActive(true);
    }
    
    void OnDrag(Vector2 delta)
    {
        isDragged = true;
    }
    
    public void OnPress(bool pressed)
    {
        if (unselectable) return;
        
        if (pressed) {
            isDragged = false;
            return;
        }
        
        // A drag between press and release counts as scrolling, not a tap.
        if (isDragged) return;
        
        if (SelectedMember > 0 && HighlightedItem != null) {
            HighlightedItem.selected.enabled = false;
        }
        
        // The old highlight was already cleared above, so tapping the selected member only
        // deselects it.
        if (SelectedMember == member.id) {
            SelectedMember = 0;
        } else {
            SelectedMember = member.id;
            HighlightedItem = this;
            selected.enabled = true;
            GuildPanel.Instance.MemberMgnt(member);
        }
    }
    
    public void Accept()
    {
        GuildPanel.Instance.AcceptApplicant(member.id);
    }
    
    public void Reject()
    {
        GuildPanel.Instance.RejectApplicant(member.id);
    }
}
