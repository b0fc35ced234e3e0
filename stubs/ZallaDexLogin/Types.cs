// Stand-in for the maker's game server SDK (ZallaDexLogin): the SDK's data types; the server is GameServer.cs.
using System;
using SimpleJSON;
using UnityEngine;

namespace ZallaDexLogin
{
	public delegate void ZallaDexProfileCallback(string error, string message);
	public delegate void ZallaDexJSONCallback(string error, JSONClass json);
	public delegate void ZallaDexTextureCallback(string error, Texture2D texture);

	public enum ChatChannel { Guild }
	public enum FriendAction { add, confirm, cxlAdd, delete, search }
	public enum GuildAction { approve, create, cxlJoin, demote, disband, join, kick, leave, list, memberList, motto, promote, reject, search, transfer }
	public enum ItemAction { buy, use }
	public enum StatsAction { earn, spend }

	public class ItemQuery
	{
		public ItemAction action;
		public string item;
		public int amount;
		public ItemQuery(ItemAction action, string item, int amount) { this.action = action; this.item = item; this.amount = amount; }
	}

	public class StatsQuery
	{
		public StatsAction action;
		public string stat;
		public int amount;
		public StatsQuery(StatsAction action, string stat, int amount) { this.action = action; this.stat = stat; this.amount = amount; }
	}

	public class PlayerInfo
	{
		public int id, guildID, guildRole;
		public string nick = "", fbID = "", googleID = "", guildName = "";
		public bool canCheckin;
		public DateTime guildTime;
	}

	public class Hero { public string type = ""; }

	public class Friend
	{
		public int id, friendship;
		public string nick, fbid = "";
		public Hero hero = new Hero();
		public DateTime lastSeen;
	}

	public class Guild
	{
		public const int Applicant = 0, Member = 1, Officer = 2, GuildMaster = 3, Left = 99;
		public int guildID, level, memberCount;
		public string guildName = "", guildMaster = "", motto = "";
		public long rank;
		public GuildMember[] members = new GuildMember[0];
	}

	public class GuildMember
	{
		public int id, role;
		public string nick;
		public long score;
		public DateTime loginTime;
	}

	public class Mail
	{
		public bool isRead;
		public string from, subject, message;
		public long coin;
	}

	public class Reward
	{
		public int rewardType, rewardEnum, amount;
		public string item;
	}

	public class Trophy
	{
		public string TrophyName, progress;
		public bool achieved, collected;
		public Reward reward;
	}

	public class DailyMission
	{
		public string TrophyName;
		public bool achieved, collected;
		public int progress;
		public Reward reward;
	}

	public class Ranking
	{
		public int rank;
		public string nick, fbid = "";
		public long score;
	}

	public class ExchangeRate
	{
		public string to;
		public int pay, amount;
	}

	public class Building { public DateTime cooldown; }
}
