/// <summary>
/// Four kinds of friend list: battle, existing, invite and search.
/// </summary>
public enum FriendPanelType { Battle, Existing, Invite, Search }
