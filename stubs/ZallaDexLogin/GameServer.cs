// Stand-in for the maker's game server SDK (ZallaDexLogin): one in-memory server inside the process; see README.
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

namespace ZallaDexLogin
{
	public static partial class GameServer
	{
		/// <summary>
		/// Answers the client's server calls from shared static state, at once and on the caller's
		/// thread. Each query method hands a lambda to Do. Do reports "no connection" when Online
		/// is false. It reports "not logged in" when nobody is logged in, except for Login,
		/// Internetconnection and getLanguage. It turns a Refused into the error string, rebuilds
		/// the public lists through Sync, and only then calls the callback. Leaderboard reads see
		/// only boards fetched by retreiveLeaderboard since the last login or Release.
		/// </summary>
		public static bool Online = true;
		public static Func<DateTime> Clock = () => DateTime.Now;
		public static DateTime ServerTime { get { DateTime t = Clock(); return new DateTime(t.Ticks - t.Ticks % TimeSpan.TicksPerSecond, t.Kind); } }

		public static PlayerInfo playerInfo;
		public static JSONClass ItemList, Achieve;
		public static Friend[] FriendList, InviteList, FriendSearched;
		public static Guild[] GuildSearched;
		public static Guild GuildDetails;
		public static Mail[] Mail;
		public static Trophy[] Trophy;
		public static DailyMission[] Daily;
		public static ExchangeRate[] ExchangeRate;
		public static Building[] BuildList;

		public static void Login(string nick, ZallaDexJSONCallback callback)
		{
			Do(() =>
			{
				// a nick may carry the player's title after '|', as the maker's server keeps it
				string name = (nick ?? "").Split('|')[0].Trim();
				if (name == "")
					throw new Refused("empty nick");
				Account a = accounts.Find(x => x.nick.Split('|')[0] == name);
				if (a == null)
					accounts.Add(a = new Account { id = 100000001 + accounts.Count, nick = nick.Trim() });
				a.login = ServerTime;
				CheckIn(a);
				Session(a);
				return J(a.stats);
			}, callback.Invoke, false);
		}

		public static void Release() { Session(null); }

		public static void EmptyCallback(string error, string message) { }

		public static void Internetconnection(ZallaDexProfileCallback callback) { Do(() => "", callback.Invoke, false); }

		public static void SetLang(string lang) { GameServer.lang = lang; }

		public static void getLanguage(ZallaDexProfileCallback callback) { Do(() => Res("lang-" + lang + ".json") ?? throw new Refused("unknown language"), callback.Invoke, false); }

		public static void LoadFbProfilePic(string fbid, ZallaDexTextureCallback callback) { callback("no picture", null); }

		public static void statsQuery(StatsQuery query, ZallaDexProfileCallback callback)
		{
			Do(() =>
			{
				if (!me.stats.ContainsKey(query.stat))
					throw new Refused("unknown stat");
				Change(me.stats, query.stat, query.action == StatsAction.spend ? -query.amount : query.amount);
				return me.stats[query.stat].ToString();
			}, callback.Invoke);
		}

		public static void itemQuery(ItemQuery query, ZallaDexProfileCallback callback)
		{
			Do(() =>
			{
				if (query.action == ItemAction.buy)
				{
					ExchangeRate r = data.rates.FirstOrDefault(x => x.to == query.item && x.to != "coin") ?? throw new Refused("not for sale");
					Change(me.stats, "gem", -(long)r.pay * query.amount);
				}
				Change(me.items, query.item, query.action == ItemAction.use ? -query.amount : query.amount);
				return me.items[query.item].ToString();
			}, callback.Invoke);
		}

		public static void currencyExchange(string from, string to, int amount, ZallaDexProfileCallback callback)
		{
			Do(() =>
			{
				if (from != "gem" || to != "coin" || amount <= 0)
					throw new Refused("no such exchange");
				ExchangeRate[] packs = data.rates.Where(x => x.to == "coin").ToArray();
				ExchangeRate p = packs.FirstOrDefault(x => x.pay == amount);
				long coin = p != null ? p.amount : (long)amount * packs[0].amount / packs[0].pay;
				Change(me.stats, "gem", -amount);
				Change(me.stats, "coin", coin);
				return coin.ToString();
			}, callback.Invoke);
		}

		public static void reportBattle(JSONClass result, ZallaDexJSONCallback callback)
		{
			Do(() =>
			{
				Dictionary<string, long> day = me.Today();
				for (int i = 0; i < result.Count; i++)
				{
					string k = result.getKeyAt(i);
					bool daily = k.StartsWith("daily"), board = daily || k.StartsWith("week");
					if (!board && !me.stats.ContainsKey(k))
						continue;
					long n = (long)result[k].AsDouble;
					if (k == "coin" || k == "gem")
						me.stats[k] = n;
					else if (k == "xp")
						me.stats[k] += n;
					else if (!board)
						me.stats[k] = Math.Max(me.stats[k], n);
					else if (n > 0)
					{
						Enter(k, n);
						if (daily)
							day[k] = Math.Max(Get(day, k), n);
					}
				}
				Change(me.stats, "play", 1);
				Change(day, "play", 1);
				me.lastGame = ServerTime;
				CheckIn(me);
				return J(me.stats);
			}, callback.Invoke);
		}

		public static void achieveQuery(ZallaDexProfileCallback callback) { Do(() => "", callback.Invoke); }

		public static void dailyDoneQuery(ZallaDexProfileCallback callback) { Do(() => "", callback.Invoke); }

		public static void trophyQuery(string trophyName, ZallaDexProfileCallback callback) { Do(() => Collect(trophyName, false), callback.Invoke); }

		public static void dailyQuery(string trophyName, ZallaDexProfileCallback callback) { Do(() => Collect(trophyName, true), callback.Invoke); }

		public static void getMail(ZallaDexProfileCallback callback) { Do(() => "", callback.Invoke); }

		public static void sendMail(int receiverID, string subject, string message, long coin, ZallaDexProfileCallback callback)
		{
			Do(() =>
			{
				Account r = Find(receiverID) ?? throw new Refused("unknown player");
				Change(me.stats, "coin", -(coin + (long)Math.Ceiling(coin * 0.05f)));
				r.mail.Add(new Mail { from = me.nick, subject = subject, message = message, coin = coin });
				return r.nick;
			}, callback.Invoke);
		}

		public static void friendQuery(FriendAction action, string arg, ZallaDexProfileCallback callback) { Do(() => FriendOp(action, arg), callback.Invoke); }

		public static void guildQuery(GuildAction action, ZallaDexProfileCallback callback) { Do(() => GuildOp(action, 0, 0, ""), callback.Invoke); }

		public static void guildQuery(GuildAction action, string arg, ZallaDexProfileCallback callback) { Do(() => GuildOp(action, 0, 0, arg), callback.Invoke); }

		public static void guildQuery(GuildAction action, int guildID, ZallaDexProfileCallback callback) { Do(() => GuildOp(action, guildID, 0, ""), callback.Invoke); }

		public static void guildQuery(GuildAction action, int guildID, string arg, ZallaDexProfileCallback callback) { Do(() => GuildOp(action, guildID, 0, arg), callback.Invoke); }

		public static void guildQuery(GuildAction action, int guildID, int memberID, ZallaDexProfileCallback callback) { Do(() => GuildOp(action, guildID, memberID, ""), callback.Invoke); }

		public static void sendChat(string msg, ChatChannel channel, ZallaDexProfileCallback callback)
		{
			Do(() =>
			{
				MyGuild().chat.Add((++nextChat, me.nick, msg));
				return nextChat.ToString();
			}, callback.Invoke);
		}

		public static void readChat(ZallaDexJSONCallback callback, ChatChannel channel, int lastID)
		{
			Do(() => J(new { array = MyGuild().chat.Where(c => c.id > lastID).Reverse().Take(50).Select(c => new { chatID = c.id, c.nick, c.msg }) }), callback.Invoke);
		}

		public static void retreiveLeaderboard(string board, ZallaDexProfileCallback callback)
		{
			Do(() =>
			{
				loaded[board] = Board(board);
				return "";
			}, callback.Invoke);
		}

		public static Ranking[] readLeaderboardTop(string board) { return Loaded(board).Take(100).Select(x => x.r).ToArray(); }

		public static Ranking[] readLeaderboardFriends(string board) { return Loaded(board).Where(x => x.id == me.id || me.friends.Contains(x.id)).Select(x => x.r).ToArray(); }

		public static Ranking[] readLeaderboard(string board)
		{
			List<(int id, Ranking r)> l = Loaded(board);
			return l.Skip(Math.Max(0, l.FindIndex(x => x.id == me.id) - 5)).Take(11).Select(x => x.r).ToArray();
		}

		public static long readMyLongScore(string board) { return Loaded(board).FirstOrDefault(x => x.id == me.id).r?.score ?? 0; }

		public static int readMyRank(string board) { return Loaded(board).FirstOrDefault(x => x.id == me.id).r?.rank ?? 0; }

		// Rebuilds the session lists from the server state of the logged-in player (empty ones when logged out).
		static void Sync()
		{
			Account a = me;
			playerInfo = new PlayerInfo();
			ItemList = new JSONClass();
			Achieve = new JSONClass();
			FriendList = InviteList = new Friend[0];
			Mail = new Mail[0];
			Trophy = new Trophy[0];
			Daily = new DailyMission[0];
			ExchangeRate = new ExchangeRate[0];
			BuildList = new Building[0];
			GuildDetails = new Guild();
			if (a == null)
				return;
			GuildRecord g = guilds.Find(x => x.id == a.guildID);
			playerInfo = new PlayerInfo { id = a.id, nick = a.nick, canCheckin = a.checkin, guildID = a.guildID, guildRole = a.guildRole, guildTime = a.guildTime, guildName = g?.name ?? "" };
			ItemList = J(a.items.Where(x => x.Value > 0).ToDictionary(x => x.Key, x => x.Value));
			Achieve = J(new { vip = a.vip });
			FriendList = accounts.Where(b => a.friends.Contains(b.id)).Select(b => ToFriend(b, 2)).Concat(accounts.Where(b => b.invited.Contains(a.id)).Select(b => ToFriend(b, 0))).ToArray();
			InviteList = accounts.Where(b => a.invited.Contains(b.id)).Select(b => ToFriend(b, 1)).ToArray();
			Mail = a.mail.ToArray();
			Dictionary<string, long> day = a.Today();
			for (int i = 0; i < trophies.Length; i++)
			{
				Def d = data.trophies[i];
				long v = Get(a.stats, d.stat);
				trophies[i].achieved = v >= d.goal;
				trophies[i].collected = a.done.Contains(d.name);
				trophies[i].progress = Math.Min(v, d.goal) + " / " + d.goal;
			}
			for (int i = 0; i < dailies.Length; i++)
			{
				Def d = data.daily[i];
				long v = d.stat == "vip" ? a.vip : Get(day, d.stat);
				dailies[i].achieved = v >= d.goal;
				dailies[i].collected = day.ContainsKey("+" + d.name);
				dailies[i].progress = d.stat == "vip" ? a.vipDays : (int)Math.Min(v, d.goal);
			}
			Trophy = trophies;
			Daily = dailies;
			ExchangeRate = data.rates;
			BuildList = new[] { new Building { cooldown = a.lastGame == default(DateTime) ? a.login : a.lastGame } };
			GuildDetails = Build(guilds.Find(x => x.id == detailsID) ?? g);
		}
	}
}
