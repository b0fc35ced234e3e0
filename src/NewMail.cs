/*
 * Shows or clears the new-mail badges after the server mail list is fetched. CheckMail requests
 * mail, and OnMailUpdate ignores its error and message arguments. It decides from GameServer.Mail
 * alone whether anything is unread.
 */
using UnityEngine;
using ZallaDexLogin;
using DarkTonic.MasterAudio;

public class NewMail : MonoBehaviour
{
	public static NewMail instance;
	public GameObject[] m_NewMailMask;
	public GameObject m_MailPanel;
	
	void Awake()
	{
		instance = this;
	}

	public static void OnMialOpen()
	{
		for(int i=0; i<instance.m_NewMailMask.Length; i++)
		{
			instance.m_NewMailMask[i].SetActive(false);
		}
	}

	public static void CheckMail()
	{
		ZallaDexLogin.GameServer.getMail(OnMailUpdate);
	}

	public static void OnMailUpdate(string error, string message)
	{
		if(IsMailNoRead())
		{
			if(instance.m_MailPanel.activeInHierarchy)
			{
				for(int i=0; i<instance.m_NewMailMask.Length; i++)
				{
					instance.m_NewMailMask[i].SetActive(false);
				}
				// Turning the visible panel off and on re-runs its components' OnDisable and
				// OnEnable while the badges stay hidden.
				instance.m_MailPanel.SetActive(false);
				instance.m_MailPanel.SetActive(true);
			}
			else
			{
                // The sound plays only when the first badge was not already showing.
                if(!instance.m_NewMailMask[0].activeInHierarchy)
                    MasterAudio.PlaySoundAndForget("NewMail");
				for(int i=0; i<instance.m_NewMailMask.Length; i++)
				{
					instance.m_NewMailMask[i].SetActive(true);
				}
			}
		}
		else
		{
			for(int i=0; i<instance.m_NewMailMask.Length; i++)
			{
				instance.m_NewMailMask[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns true when any mail has isRead false; an empty list gives false.
	/// </summary>
	static bool IsMailNoRead()
	{
		for(int i=0; i<GameServer.Mail.Length; i++)
		{
			if(!GameServer.Mail[i].isRead) return true;
		}
		return false;
	}
}
