/*
 * Switches the guild screen between the player's own guild and the guild list on enable, and
 * exposes itself through Instance so GuildListPanel can set the header and swap views.
 */
using UnityEngine;
using ZallaDexLogin;

public class GuildControl : MonoBehaviour
{
    public static GuildControl Instance;

    public GameObject MyGuild;
    public GameObject GuildList;
    public UILabel subject;

    void OnDisable()
    {
    }

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        // Roles strictly between Applicant and Left see their guild; applicants, departed members
        // and guildless players see the list.
        if (GameServer.playerInfo.guildID > 0 && GameServer.playerInfo.guildRole > Guild.Applicant && GameServer.playerInfo.guildRole < Guild.Left)
        {
            MyGuild.SetActive(true);
            GuildList.SetActive(false);
        }
        else
        {
            MyGuild.SetActive(false);
            GuildList.SetActive(true);
        }
    }

}
