// Stand-in for the maker's game server SDK (ZallaDexLogin): the server's state and rules; fixed data in gameserver.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using SimpleJSON;

namespace ZallaDexLogin
{
	public static partial class GameServer
	{
		/// <summary>
		/// Holds the in-memory server: accounts, guilds and score boards, with trophies, daily
		/// missions, exchange rates and starting stats read once from the embedded gameserver.json.
		/// Save and Load move accounts, guilds, boards and the id counters through JSON, and Reset
		/// restores the defaults and logs out. Change refuses any step that would take a value
		/// below zero before it writes, so a refused spend leaves the balance as it was. A board
		/// keeps each player's best score for the current day or week, and Board ranks only that
		/// period's entries.
		/// </summary>
		class Def { public string name, stat; public long goal; public Reward reward; }
		class Data { public Dictionary<string, long> start; public ExchangeRate[] rates; public Def[] trophies, daily; }
		class Refused : Exception { public Refused(string error) : base(error) { } }

		class Account
		{
			public int id, guildID, guildRole, vip, vipDays;
			public string nick;
			public Dictionary<string, long> stats = new Dictionary<string, long>(data.start), items = new Dictionary<string, long>(), day = new Dictionary<string, long>();
			public HashSet<int> friends = new HashSet<int>(), invited = new HashSet<int>();
			public HashSet<string> done = new HashSet<string>();
			public List<Mail> mail = new List<Mail>();
			public DateTime login, lastGame, guildTime;
			public long dayNo = -1, checkinDay = -1;
			public bool checkin;

			public Dictionary<string, long> Today()
			{
				if (dayNo != DayNo())
				{
					dayNo = DayNo();
					day.Clear();
				}
				return day;
			}
		}

		class GuildRecord
		{
			public int id;
			public string name, motto = "";
			public List<(int id, string nick, string msg)> chat = new List<(int, string, string)>();
		}

		static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };
		static readonly Data data = JsonSerializer.Deserialize<Data>(Res("gameserver.json"), Options);
		static readonly Trophy[] trophies = data.trophies.Select(d => new Trophy { TrophyName = d.name, reward = d.reward }).ToArray();
		static readonly DailyMission[] dailies = data.daily.Select(d => new DailyMission { TrophyName = d.name, reward = d.reward }).ToArray();
		static readonly string[] currencies = { "coin", "credit", "gem", "tickC", "tickG" };

		static List<Account> accounts;
		static List<GuildRecord> guilds;
		static Dictionary<string, Dictionary<int, (long score, long period)>> boards;
		static Dictionary<string, List<(int id, Ranking r)>> loaded;
		static Account me;
		static string lang;
		static int nextGuild, nextChat, detailsID;

		static GameServer() { Reset(); }

		public static void Reset()
		{
			Online = true;
			Clock = () => DateTime.Now;
			lang = "en";
			accounts = new List<Account>();
			guilds = new List<GuildRecord>();
			boards = new Dictionary<string, Dictionary<int, (long, long)>>();
			nextGuild = nextChat = 0;
			Session(null);
		}

		class State { public List<Account> accounts; public List<GuildRecord> guilds; public Dictionary<string, Dictionary<int, (long, long)>> boards; public int nextGuild, nextChat; }

		// the server's state between runs of the host: players, guilds and boards
		public static string Save() { return JsonSerializer.Serialize(new State { accounts = accounts, guilds = guilds, boards = boards, nextGuild = nextGuild, nextChat = nextChat }, Options); }

		public static void Load(string json)
		{
			State s = JsonSerializer.Deserialize<State>(json, Options);
			accounts = s.accounts;
			guilds = s.guilds;
			boards = s.boards;
			nextGuild = s.nextGuild;
			nextChat = s.nextChat;
		}

		static void Session(Account a)
		{
			me = a;
			detailsID = 0;
			loaded = new Dictionary<string, List<(int, Ranking)>>();
			FriendSearched = new Friend[0];
			GuildSearched = new Guild[0];
			Sync();
		}

		// Runs one query: error when the server is off or nobody is logged in, else the query's own answer or refusal.
		static void Do<T>(Func<T> query, Action<string, T> callback, bool needLogin = true)
		{
			string error = !Online ? "no connection" : needLogin && me == null ? "not logged in" : null;
			T answer = default(T);
			if (error == null)
			{
				try { answer = query(); }
				catch (Refused e) { error = e.Message; }
			}
			Sync();
			callback(error, answer);
		}

		static JSONClass J(object o) { return (JSONClass)JSONNode.Parse(JsonSerializer.Serialize(o)); }

		static string Res(string name)
		{
			Stream s = typeof(GameServer).Assembly.GetManifestResourceStream(name);
			if (s == null)
				return null;
			using (StreamReader r = new StreamReader(s))
				return r.ReadToEnd();
		}

		static long Get(Dictionary<string, long> m, string key)
		{
			long v;
			m.TryGetValue(key, out v);
			return v;
		}

		static void Change(Dictionary<string, long> m, string key, long amount)
		{
			if (Get(m, key) + amount < 0)
				throw new Refused("not enough " + key);
			m[key] = Get(m, key) + amount;
		}

		// The server day starts at 14:00; weeks start on Monday 14:00 (day 0 is Monday 0001-01-01).
		static long DayNo() { return (ServerTime.AddHours(-14) - DateTime.MinValue).Days; }

		static long Period(string board) { return board.StartsWith("week") ? DayNo() / 7 : DayNo(); }

		static void CheckIn(Account a)
		{
			a.checkin = a.checkinDay != DayNo();
			a.checkinDay = DayNo();
		}

		static Account Find(int id) { return accounts.Find(a => a.id == id); }

		static Friend ToFriend(Account a, int friendship) { return new Friend { id = a.id, nick = a.nick, friendship = friendship, lastSeen = a.login }; }

		static void Enter(string board, long score)
		{
			Dictionary<int, (long score, long period)> b;
			if (!boards.TryGetValue(board, out b))
				boards[board] = b = new Dictionary<int, (long, long)>();
			(long score, long period) old;
			if (!b.TryGetValue(me.id, out old) || old.period != Period(board) || old.score < score)
				b[me.id] = (score, Period(board));
		}

		static List<(int id, Ranking r)> Board(string board)
		{
			Dictionary<int, (long score, long period)> b;
			boards.TryGetValue(board, out b);
			return (b ?? new Dictionary<int, (long, long)>()).Where(e => e.Value.period == Period(board)).OrderByDescending(e => e.Value.score)
				.Select((e, i) => (e.Key, new Ranking { rank = i + 1, nick = Find(e.Key).nick, score = e.Value.score })).ToList();
		}

		static List<(int id, Ranking r)> Loaded(string board)
		{
			List<(int, Ranking)> l;
			return loaded.TryGetValue(board, out l) ? l : new List<(int, Ranking)>();
		}

		static string Collect(string name, bool daily)
		{
			Sync();
			int i = Array.FindIndex(daily ? data.daily : data.trophies, d => d.name == name);
			if (i < 0)
				throw new Refused("unknown " + name);
			Reward r = daily ? dailies[i].reward : trophies[i].reward;
			if (!(daily ? dailies[i].achieved : trophies[i].achieved))
				throw new Refused("not achieved");
			if (daily ? dailies[i].collected : trophies[i].collected)
				throw new Refused("already collected");
			if (daily)
				me.Today()["+" + name] = 1;
			else
				me.done.Add(name);
			if (daily && data.daily[i].stat == "vip")
			{
				me.vip--;
				me.vipDays++;
			}
			Change(r.rewardType == 0 ? me.stats : me.items, r.rewardType == 0 ? currencies[r.rewardEnum] : r.item, r.amount);
			return "";
		}

		static string FriendOp(FriendAction action, string arg)
		{
			if (action == FriendAction.search)
			{
				FriendSearched = accounts.Where(a => a != me && a.nick.IndexOf(arg ?? "", StringComparison.OrdinalIgnoreCase) >= 0)
					.Select(a => ToFriend(a, me.friends.Contains(a.id) ? 2 : a.invited.Contains(me.id) ? 0 : me.invited.Contains(a.id) ? 1 : -1)).ToArray();
				return "";
			}
			int id;
			int.TryParse(arg, out id);
			Account b = Find(id) ?? throw new Refused("unknown player");
			if (b == me)
				throw new Refused("that is you");
			bool ok = true;
			switch (action)
			{
				case FriendAction.add:
					ok = !me.friends.Contains(id) && !b.invited.Contains(me.id) && me.invited.Add(id);
					break;
				case FriendAction.confirm:
					ok = b.invited.Remove(me.id) && me.friends.Add(id) && b.friends.Add(me.id);
					break;
				case FriendAction.delete:
					ok = me.friends.Remove(id) | b.friends.Remove(me.id) | b.invited.Remove(me.id);
					break;
				case FriendAction.cxlAdd:
					ok = me.invited.Remove(id);
					break;
			}
			if (!ok)
				throw new Refused(action + " refused");
			return "";
		}

		static bool Clerk(Account a) { return a.guildID > 0 && a.guildRole > Guild.Applicant && a.guildRole < Guild.Left; }

		static GuildRecord MyGuild() { return Clerk(me) ? guilds.Find(g => g.id == me.guildID) : throw new Refused("not in a guild"); }

		static long WeekScore(Account a) { return Board("weekGscore").FirstOrDefault(x => x.id == a.id).r?.score ?? 0; }

		static Guild Build(GuildRecord g)
		{
			if (g == null)
				return new Guild();
			GuildMember[] m = accounts.Where(a => a.guildID == g.id && a.guildRole < Guild.Left)
				.Select(a => new GuildMember { id = a.id, nick = a.nick, role = a.guildRole, score = WeekScore(a), loginTime = a.login })
				.OrderByDescending(x => x.role).ThenByDescending(x => x.score).ToArray();
			return new Guild { guildID = g.id, guildName = g.name, motto = g.motto, level = 1, members = m, guildMaster = m[0].nick,
				memberCount = m.Count(x => x.role > Guild.Applicant), rank = m.Where(x => x.role > Guild.Applicant).Sum(x => x.score) };
		}

		static string GuildOp(GuildAction action, int guildID, int memberID, string arg)
		{
			GuildRecord g = guilds.Find(x => x.id == guildID);
			Account m = Find(memberID);
			int role = me.guildRole, target = m != null && m.guildID == guildID && guildID > 0 ? m.guildRole : -1;
			bool free = me.guildID == 0 || role == Guild.Left && (ServerTime - me.guildTime).TotalHours > 24;
			switch (action)
			{
				case GuildAction.list:
				case GuildAction.search:
					GuildSearched = guilds.Where(x => x.name.IndexOf(arg ?? "", StringComparison.OrdinalIgnoreCase) >= 0).Select(Build).OrderByDescending(x => x.rank).ToArray();
					return "";
				case GuildAction.create:
					if (string.IsNullOrEmpty(arg) || guilds.Any(x => x.name == arg) || Clerk(me) || me.guildID > 0 && role == Guild.Applicant)
						throw new Refused("cannot create");
					// the maker's server takes 10000 coins for a guild (P7A's client earns them first and charges gems)
					Change(me.stats, "coin", -10000);
					guilds.Add(g = new GuildRecord { id = ++nextGuild, name = arg });
					me.guildID = detailsID = g.id;
					me.guildRole = Guild.GuildMaster;
					return "";
				case GuildAction.join:
					if (g == null || !free || Build(g).memberCount >= 36)
						throw new Refused("cannot join");
					me.guildID = guildID;
					me.guildRole = Guild.Applicant;
					return "";
				case GuildAction.cxlJoin:
					if (me.guildID == 0 || role != Guild.Applicant)
						throw new Refused("not applying");
					me.guildID = 0;
					return "";
				case GuildAction.memberList:
					detailsID = g?.id ?? throw new Refused("unknown guild");
					return "";
				case GuildAction.leave:
					if (!Clerk(me) || role == Guild.GuildMaster)
						throw new Refused("cannot leave");
					me.guildRole = Guild.Left;
					me.guildTime = ServerTime;
					return "";
			}
			int need = action == GuildAction.approve || action == GuildAction.reject || action == GuildAction.kick || action == GuildAction.demote && m == me ? Guild.Officer : Guild.GuildMaster;
			bool ok = g != null && me.guildID == guildID && Clerk(me) && role >= need;
			switch (action)
			{
				case GuildAction.approve:
					ok = ok && target == Guild.Applicant && Build(g).memberCount < 36;
					if (ok)
						m.guildRole = Guild.Member;
					break;
				case GuildAction.reject:
					ok = ok && target == Guild.Applicant;
					if (ok)
						m.guildID = 0;
					break;
				case GuildAction.promote:
				case GuildAction.demote:
					ok = ok && target == (action == GuildAction.promote ? Guild.Member : Guild.Officer);
					if (ok)
						m.guildRole = action == GuildAction.promote ? Guild.Officer : Guild.Member;
					break;
				case GuildAction.transfer:
					ok = ok && target > Guild.Applicant && target < Guild.GuildMaster;
					if (ok)
					{
						m.guildRole = Guild.GuildMaster;
						me.guildRole = Guild.Officer;
					}
					break;
				case GuildAction.kick:
					ok = ok && target > Guild.Applicant && target < role;
					if (ok)
					{
						m.guildRole = Guild.Left;
						m.guildTime = ServerTime;
					}
					break;
				case GuildAction.motto:
					if (ok)
						g.motto = arg;
					break;
				case GuildAction.disband:
					if (ok)
					{
						foreach (Account a in accounts.Where(a => a.guildID == guildID))
							a.guildID = a.guildRole = 0;
						guilds.Remove(g);
					}
					break;
			}
			if (!ok)
				throw new Refused(action + " not allowed");
			return "";
		}
	}
}
