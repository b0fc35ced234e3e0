/*
 * Holds the localized text table. appendLanguage merges a JSON object's pairs into it, with later
 * keys overwriting earlier ones. text looks a key up and falls back to the key itself, so null
 * stays null. timeSince formats an age against the server clock.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

namespace TextLocalization
{
	public static class Language
	{
		private static Dictionary<string, string> m_Table = new Dictionary<string, string>();

		public static string text(string key)
		{
			string value;
			return key != null && m_Table.TryGetValue(key, out value) ? value : key;
		}

		public static void appendLanguage(string json)
		{
			JSONClass table = (JSONClass)JSONNode.Parse(json);
			for (int i = 0; i < table.Count; i++)
				m_Table[table.getKeyAt(i)] = table[i].Value;
		}

		public static void Reset()
		{
			m_Table.Clear();
		}

		// made as FriendButt makes its "last seen" label
		public static string timeSince(DateTime time)
		{
			// Under two minutes old, or not in the past, gives lessMinutes. Days and hours are
			// rounded to even, so 90 minutes gives TotalHours 1.5, which becomes "2" plus
			// hoursAgo.
			if (ZallaDexLogin.GameServer.ServerTime > time)
			{
				TimeSpan span = ZallaDexLogin.GameServer.ServerTime - time;
				if (span.TotalDays > 1)
					return Convert.ToInt32(span.TotalDays).ToString() + text("daysAgo");
				if (span.TotalHours > 1)
					return Convert.ToInt32(span.TotalHours).ToString() + text("hoursAgo");
				if (span.Minutes > 1)
					return span.Minutes.ToString() + text("minutesAgo");
			}
			return text("lessMinutes");
		}
	}
}
