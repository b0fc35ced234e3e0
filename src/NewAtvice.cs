/*
 * Keeps the "new" badges over the trophy and daily-mission buttons in step with server data. Init
 * filters the server's trophy and daily lists into static arrays by name prefix, then calls
 * CheckAtvice. CheckAtvice lights every badge of a group when some entry is achieved but not
 * collected, and clears that group's badges otherwise. OpenDaily and OpenTrophy hide a group's
 * badges when its panel opens. All statics go through the instance set in Awake, so Awake must run
 * before any of them.
 */
using UnityEngine;
using System.Linq;
using ZallaDexUI;
using ZallaDexLogin;
using ZallaDexAds;
using DarkTonic.MasterAudio;


public class NewAtvice : MonoBehaviour
{
	public static NewAtvice instance;
	public GameObject[] m_NewTrophyMask;
	public GameObject m_TrophyPanel;
	public GameObject[] m_NewDailyMask;
	public GameObject m_DailyPanel;


	public static ZallaDexLogin.Trophy[] Trophy = null;
	public static ZallaDexLogin.DailyMission[] Daily = null;
	public static ZallaDexLogin.DailyMission[] VipTrophy = null;
	bool m_Init = false;

	void Awake()
	{
		instance = this;
	}

	void Init()
	{
		// Trophies keep names starting with 'M'. Daily missions split into names starting "D0"
		// (Daily) and "DV" (VipTrophy).
		Trophy = ZallaDexLogin.GameServer.Trophy.Where(x=>x.TrophyName[0]=='M').ToArray();
		Daily = ZallaDexLogin.GameServer.Daily.Where(x=>x.TrophyName[0]=='D' && x.TrophyName[1]=='0').ToArray();
		VipTrophy = ZallaDexLogin.GameServer.Daily.Where(x=>x.TrophyName[0]=='D' && x.TrophyName[1]=='V').ToArray();

		m_Init = true;

		CheckAtvice();
	}
	
	public static void OpenDaily()
	{
		for(int i=0; i<instance.m_NewDailyMask.Length; i++)
		{
			instance.m_NewDailyMask[i].SetActive(false);
		}
	}

	public static void OpenTrophy()
	{
		for(int i=0; i<instance.m_NewTrophyMask.Length; i++)
		{
			instance.m_NewTrophyMask[i].SetActive(false);
		}
	}

	public static void CheckAtvice()
	{
		// The first call only initializes. Init calls back into CheckAtvice once m_Init is true,
		// so the check still runs.
		if(!instance.m_Init)
		{	instance.Init();	return;		}
		
		if(P7ASave.instance.PlayCount < 1) return;
        bool getWarning = false;
		for(int i=0 ; i<Trophy.Length ; i++)
		{
			if(Trophy[i].achieved && !Trophy[i].collected)
			{
				// Badges and the sound appear only while the panel is closed and the first badge
				// isn't already showing, so the sound plays once per appearance. getWarning is set
				// either way, so badges are never cleared while an uncollected entry exists.
				if(!instance.m_TrophyPanel.activeSelf)
				{
                    if(!instance.m_NewTrophyMask[0].activeInHierarchy)
                    {
                        for(int j=0; j<instance.m_NewTrophyMask.Length; j++)
					        instance.m_NewTrophyMask[j].SetActive(true);
                        getWarning = true;
                        MasterAudio.PlaySoundAndForget("NewMail");
                    }
				}
				getWarning = true;
				break;
			}
		}
        if(!getWarning) 
            for(int j=0; j<instance.m_NewTrophyMask.Length; j++)
				instance.m_NewTrophyMask[j].SetActive(false);

		// With PlayCount 2, the trophy badges are updated but the daily check is skipped.
		if(P7ASave.instance.PlayCount < 3) return;

        getWarning = false;
        for(int i=0 ; i<Daily.Length ; i++)
		{
			if(Daily[i].achieved && !Daily[i].collected)
			{
				if(!instance.m_DailyPanel.activeSelf)
				{
                    if(!instance.m_NewDailyMask[0].activeInHierarchy)
                    {
                        GoUtil.SetActive(instance.m_NewDailyMask, true);
                        getWarning = true;
                        MasterAudio.PlaySoundAndForget("NewMail");
                    }
				}
				getWarning = true;
				break;
			}
		}
        if(!getWarning) 
            for(int i=0; i<instance.m_NewDailyMask.Length; i++)
				instance.m_NewDailyMask[i].SetActive(false);
	}
}
