/*
 * While enabled, updates a label once per second with the time left until the next 14:00 by server
 * time, formatted per language.
 */
using UnityEngine;
using System.Collections;

public class DailyMissionCoolDown : MonoBehaviour
{
	public UILabel m_TimeText;
	private string m_NowTime;

	private void Start()
	{
		m_TimeText.text = string.Empty;
	}

	private void OnEnable()
	{
		StartCoroutine(CheckCoolTime());
	}

	private void OnDisable()
	{
		// Stops the loop, so OnEnable starts it again from scratch.
		StopAllCoroutines ();
	}

	private IEnumerator CheckCoolTime()
	{
		while( true )
		{
			m_NowTime = ZallaDexLogin.GameServer.ServerTime.ToString("yyyy MM dd HH mm ss");
			System.DateTime _ServerUpdate = new System.DateTime();

			// From 14:00 on, the target is tomorrow's 14:00. For example, 15:30 leaves 22:30:00,
			// and 09:00 leaves 05:00:00.
			if( ZallaDexLogin.GameServer.ServerTime.Hour >= 14)
				_ServerUpdate = new System.DateTime(ZallaDexLogin.GameServer.ServerTime.Year, ZallaDexLogin.GameServer.ServerTime.Month, ZallaDexLogin.GameServer.ServerTime.Day, 14, 0, 0 ).AddDays(1);
			else
				_ServerUpdate = new System.DateTime(ZallaDexLogin.GameServer.ServerTime.Year, ZallaDexLogin.GameServer.ServerTime.Month, ZallaDexLogin.GameServer.ServerTime.Day, 14, 0, 0);
		
			System.TimeSpan _CoolDown = _ServerUpdate.Subtract(ZallaDexLogin.GameServer.ServerTime);
			
			// English uses the TimeSpan default hh:mm:ss text. Other languages join two-digit
			// hours, minutes and seconds with localized unit words.
			if (SystemSettings.SettingData.instance.language == "en")
			{
				m_TimeText.text =
				TextLocalization.Language.text("questDailyCoolDown").Replace(
				"[tt]",
				string.Empty + _CoolDown);
			}
			else 
			{
				m_TimeText.text =
				TextLocalization.Language.text("questDailyCoolDown").Replace(
				"[tt]",
				_CoolDown.Hours.ToString("00") + TextLocalization.Language.text("hour")+_CoolDown.Minutes.ToString("00") +TextLocalization.Language.text("minute") + _CoolDown.Seconds.ToString("00") + TextLocalization.Language.text("sec"));
			}
			yield return new WaitForSeconds(1f);
		}
	}
}
