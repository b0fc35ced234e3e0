/*
 * Holds the player's profile, currencies, best scores, unlock levels and an unfinished board in
 * one shared object that is created on first use, and saves part of it to PlayerPrefs. save writes
 * a JSON record under the "data" key, encrypted, holding settings, unlock arrays and the board.
 * load reads that record back, checks a hash and falls back to the "backup" key when the check or
 * parsing fails. Level, currencies and best scores are not restored by load; UpdateStats sets them
 * from a separate JSON. The static currency helpers change balances and then refresh the HUD when
 * one exists.
 */
using UnityEngine;
using SimpleJSON;
using GameSecurity;

public class P7ASave 
{
	public enum CheatType { PeekingCheat, PickingCheat, SpecialCheat }
	/// <summary>
	/// Backing field for instance. Reset replaces it with a new object, so any reference kept from
	/// before a Reset no longer sees the live data.
	/// </summary>
	private static P7ASave _instance;
	
	public string playerID;
	public string playerName;
	public string playerTitle;
	public string fbID;
	public string googleID;
	public safeInt level;
	public safeInt xp;
	public safeLong coin;
	public safeInt credit;
	public safeInt gem;
	public safeInt ticketC;
	public safeInt ticketG;

	public safeLong topCoin;
	
	public safeInt PlayCount;
	public safeLong BestGScore;
	public safeLong BestGLevel;
	public safeLong BestGScore5;
	public safeLong BestGLevel5;
	public safeLong BestGScore6;
	public safeLong BestGLevel6;
	public safeLong BestGScore8;
	public safeLong BestGLevel8;
	public safeLong BestLokkiLevel;
	public safeLong BestSheepLevel;
	public safeLong BestSScore;
	public safeLong BestSLevel;
	public safeLong RemoveBox;
	public safeLong BestTScore;
	public safeLong BestTLevel;
	public safeLong MoveCount;

	/// <summary>
	/// The constructor gives each of these five entries. save and load use one key per index, such
	/// as "Glocklevel0". ResetLockLevel walks all three arrays using the length of Llocklevel, so
	/// the three arrays must stay the same length.
	/// </summary>
	public int[] Glocklevel;
	public int[] Llocklevel;
	public int[] Slocklevel;

	/// <summary>
	/// These is* fields are a snapshot of a running board, filled by SaveGameBox. istexture is
	/// stored under the key "islevel".
	/// </summary>
	public bool isPlayGame;
	public int isSize;
	public int istexture;
	public long isnowscore;
	public long isnowlevel;
	public long isnowmovecount;
	public float isnowtimer;
	public GameStates.GameMode isMode;
	public bool isnownotovergame;
	/// <summary>
	/// Holds one row per occupied cell. Column 0 is the value, 1 is x, 2 is y, and 3 is 1 when the
	/// question sprite was showing or 0 when it was not. The field is null until SaveGameBox or
	/// load sets it.
	/// </summary>
	public safeLong[,] SaveBoxState;

	public System.DateTime timeStamp;

	/// <summary>
	/// Assigned only at the end of a successful load. save builds its own local JSON and does not
	/// read this field.
	/// </summary>
	private JSONClass saveJSON;

	// upgrades
	public string xpUp;
	public string coinUp;

	public string wallpaper;
	public string tileback;

	public P7ASave ()
	{
		playerName = string.Empty;
		playerID = string.Empty;
		fbID = null;
		googleID = null;
		level = 0;
		coin = 0;
		credit = 0;
		gem = 0;
		
		xp = 0;
		ticketC = 0;
		ticketG = 0;
		topCoin = 0;
		
		BestGScore = 0;
		BestGLevel = 0;
		BestLokkiLevel = 0;
		BestSheepLevel = 0;
		BestSScore = 0;
		BestSLevel = 0;
		
		BestTScore = 0;
		BestTLevel = 0;
		
		RemoveBox = 0;
		MoveCount = 0;

		Glocklevel = new int[5];
		Llocklevel = new int[5];
		Slocklevel = new int[5];

		isSize = 0;
		isPlayGame = false;

		PlayCount = 0;

		xpUp = null;
		coinUp = null;
		
		wallpaper = null;
		tileback = null;

		saveJSON = new JSONClass ();
	}

	public static P7ASave instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new P7ASave();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Converts the stored balance for the cost's currency to a plain number and compares. For
	/// example, with coin 500 and a cost of 600 coins, this returns false. A currency not listed
	/// here also returns false.
	/// </summary>
	public static bool canAfford (ItemCost cost)
	{
		switch (cost.currency)
		{
			case InGameCurrency.coin:
				return (long)instance.coin >= cost.amount;
			case InGameCurrency.credit:
				return (int)instance.credit >= cost.amount;
			case InGameCurrency.gem:
				return (int)instance.gem >= cost.amount;
			case InGameCurrency.tickC:
				return (int)instance.ticketC >= cost.amount;
			case InGameCurrency.tickG:
				return (int)instance.ticketG >= cost.amount;
			default:
				return false;
		}
	}

	/// <summary>
	/// Subtracts without checking the balance, so a balance can go below zero unless the caller
	/// checks canAfford first, as SendMail does. The amount is cast to int for every currency
	/// except coin.
	/// </summary>
	public static void pay (ItemCost cost)
	{
		switch (cost.currency)
		{
			case InGameCurrency.coin:
				instance.coin -= cost.amount;
				break;
			case InGameCurrency.credit:
				instance.credit -= (int)cost.amount;
				break;
			case InGameCurrency.gem:
				instance.gem -= (int)cost.amount;
				break;
			case InGameCurrency.tickC:
				instance.ticketC -= (int)cost.amount;
				break;
			case InGameCurrency.tickG:
				instance.ticketG -= (int)cost.amount;
				break;
		}
		// Skips the refresh when no HUD exists yet.
		if (P7AHUD.instance != null)
			P7AHUD.instance.UpdateHUD ();
	}

	public static void pay (InGameCurrency currency, long amount)
	{
		switch (currency)
		{
			case InGameCurrency.coin:
				instance.coin -= amount;
				break;
			case InGameCurrency.credit:
				instance.credit -= (int)amount;
				break;
			case InGameCurrency.gem:
				instance.gem -= (int)amount;
				break;
			case InGameCurrency.tickC:
				instance.ticketC -= (int)amount;
				break;
			case InGameCurrency.tickG:
				instance.ticketG -= (int)amount;
				break;
		}
		if (P7AHUD.instance != null)
			P7AHUD.instance.UpdateHUD ();
	}

	public static void earnCurrency(InGameCurrency currency, int amount)
	{
		switch (currency)
		{
			case InGameCurrency.coin:
				instance.coin += amount;
				break;
			case InGameCurrency.credit:
				instance.credit += amount;
				break;
			case InGameCurrency.gem:
				instance.gem += amount;
				break;
			case InGameCurrency.tickC:
				instance.ticketC += amount;
				break;
			case InGameCurrency.tickG:
				instance.ticketG += amount;
				break;
		}
		if (P7AHUD.instance != null)
			P7AHUD.instance.UpdateHUD ();
	}

	/// <summary>
	/// This long overload changes only coin and credit. For any other currency it changes nothing,
	/// but it still refreshes the HUD.
	/// </summary>
	public static void earnCurrency(InGameCurrency currency, long amount)
	{
		switch (currency)
		{
			case InGameCurrency.coin:
				instance.coin += amount;
				break;
			case InGameCurrency.credit:
				instance.credit += (int)amount;
				break;
		}
		if (P7AHUD.instance != null)
			P7AHUD.instance.UpdateHUD ();
	}

	/// <summary>
	/// Builds a new JSON object on each call, so keys that are not written here are dropped from
	/// the stored record.
	/// </summary>
	public static void save ()
	{
		JSONClass saveJSON = new JSONClass ();

		// load runs its hash check only when this value is above 0.
		saveJSON ["saveVersion"].AsInt = 1;

		saveJSON ["playerID"] = instance.playerID;
		saveJSON ["playerName"] = instance.playerName;
		saveJSON ["fbID"] = instance.fbID;
		saveJSON ["googleID"] = instance.googleID;
		saveJSON ["level"].AsInt = instance.level;
		saveJSON ["xp"].AsInt = instance.xp;
		saveJSON ["coin"].AsLong = instance.coin;
		saveJSON ["credit"].AsInt = instance.credit;
		saveJSON ["gem"].AsInt = instance.gem;
		saveJSON ["ticketC"].AsInt = instance.ticketC;
		saveJSON ["ticketG"].AsInt = instance.ticketG;

		for (int i = 0; i < instance.Glocklevel.Length; i++) 
		{
			saveJSON ["Glocklevel" + i.ToString ()].AsInt = instance.Glocklevel [i];
		}

		for (int i = 0; i < instance.Llocklevel.Length; i++) 
		{
			saveJSON ["Llocklevel" + i.ToString ()].AsInt = instance.Llocklevel [i];
		}
		
		for (int i = 0; i < instance.Slocklevel.Length; i++) 
		{
			saveJSON ["Slocklevel" + i.ToString ()].AsInt = instance.Slocklevel [i];
		}

		saveJSON ["sound"].AsFloat = SystemSettings.SettingData.instance.sfxVolume;
		saveJSON ["music"].AsFloat = SystemSettings.SettingData.instance.musicVolume;
		saveJSON ["sensitivity"].AsFloat = SystemSettings.SettingData.instance.sensitivity;
		saveJSON ["movespeed"].AsFloat = SystemSettings.SettingData.instance.movespeed;
		saveJSON ["lang"] = SystemSettings.SettingData.instance.language;

		// The hash covers playerID, playerName and the text of coin and gem. load recomputes it
		// from the stored "playerID", "playerName", "coin" and "gem" values, so any change to
		// these fields or their formatting must be matched in load.
		saveJSON ["hash"] = EncryptionHash.Md5Sum (instance.playerID + instance.playerName + instance.coin.ToString () + instance.gem.ToString ());

		saveJSON ["isplayGame"].AsBool = instance.isPlayGame;
		saveJSON ["issize"].AsInt = instance.isSize;
		saveJSON ["ismode"].AsInt = (int)instance.isMode;
		saveJSON ["islevel"].AsInt = instance.istexture;
		saveJSON ["isnowscore"].AsLong = instance.isnowscore;
		saveJSON ["isnowlevel"].AsLong = instance.isnowlevel;
		saveJSON ["isnowmovecount"].AsLong = instance.isnowmovecount;
		saveJSON ["isnowtimer"].AsFloat = instance.isnowtimer;
		saveJSON ["isnownotovergame"].AsBool = instance.isnownotovergame;

		// When no board has been saved, no "box" node is written.
		if (instance.SaveBoxState != null)
		{
			for (int i = 0; i < instance.SaveBoxState.GetLength(0); i++)
			{
				// Writes four keys per row, for example value0, x0, y0 and q0. load divides the
				// key count by four to find the number of rows.
				saveJSON["box"]["value" + i.ToString()].AsLong = instance.SaveBoxState[i, 0];
				saveJSON["box"]["x" + i.ToString()].AsLong = instance.SaveBoxState[i, 1];
				saveJSON["box"]["y" + i.ToString()].AsLong = instance.SaveBoxState[i, 2];
				saveJSON["box"]["q" + i.ToString()].AsLong = instance.SaveBoxState[i, 3];
			}
		}

		saveJSON ["wallpaper"] = instance.wallpaper;
		saveJSON ["tileback"] = instance.tileback;

		// If encryption or the write fails, the error is swallowed and the earlier "data" stays as
		// it was.
		try{
			PlayerPrefs.SetString("data", StringCipher.Encrypt(saveJSON.ToString()));
		}catch{
		}
	}

	/// <summary>
	/// Uses different key names from save (playerLvl, tickC, tickG, bestGS and so on). A null
	/// argument leaves every field unchanged.
	/// </summary>
	public static void UpdateStats(JSONClass json)
	{
		if (json == null)
			return;
		instance.level = json ["playerLvl"].AsInt;
		instance.xp = json ["xp"].AsInt;
		instance.coin = json ["coin"].AsLong;
		instance.credit = json ["credit"].AsInt;
		instance.gem = json ["gem"].AsInt;
		instance.ticketC = json ["tickC"].AsInt;
		instance.ticketG = json ["tickG"].AsInt;

		instance.BestGScore = json ["bestGS"].AsLong;
		instance.BestGLevel = json ["bestGL"].AsLong;

		instance.BestGScore5 = json ["bestGS5"].AsLong;
		instance.BestGLevel5 = json ["bestGL5"].AsLong;

		instance.BestGScore6 = json ["bestGS6"].AsLong;
		instance.BestGLevel6 = json ["bestGL6"].AsLong;

		instance.BestGScore8 = json ["bestGS8"].AsLong;
		instance.BestGLevel8 = json ["bestGL8"].AsLong;

		instance.BestLokkiLevel = json ["bestLL"].AsLong;
		instance.BestSheepLevel = json ["bestLS"].AsLong;

		instance.BestSScore = json ["bestSS"].AsLong;
		instance.BestSLevel = json ["bestSL"].AsLong;

		instance.BestTScore = json ["bestTS"].AsLong;
		instance.BestTLevel = json ["bestTL"].AsLong;

		instance.RemoveBox = json ["removebox"].AsLong;
		instance.MoveCount = json ["bestMove"].AsLong;

		instance.topCoin = json ["topCoin"].AsLong;

		instance.PlayCount = json ["unlocklevel"].AsInt;
	}

	/// <summary>
	/// For each list, picks the first item id whose count in the server item list is above zero.
	/// Both fields are cleared first, so they become null when no such item remains.
	/// </summary>
	public void FetchItem()
	{
		coinUp = null;
		xpUp = null;
		for (int i = 0; i < P5UI_210_Mall.coinUp.Count; i++) 
		{
			if(ZallaDexLogin.GameServer.ItemList[P5UI_210_Mall.coinUp[i]] != null && ZallaDexLogin.GameServer.ItemList[P5UI_210_Mall.coinUp[i]].AsInt > 0)
			{
				coinUp = P5UI_210_Mall.coinUp[i];
				break;
			}
		}

		for (int i = 0; i < P5UI_210_Mall.xpUp.Count; i++) 
		{
			if(ZallaDexLogin.GameServer.ItemList[P5UI_210_Mall.xpUp[i]] != null && ZallaDexLogin.GameServer.ItemList[P5UI_210_Mall.xpUp[i]].AsInt > 0)
			{
				xpUp = P5UI_210_Mall.xpUp[i];
				break;
			}
		}
	}

	
	/// <summary>
	/// Returns without changes when the "data" key is absent. Otherwise it decrypts and parses the
	/// record, verifies it or falls back to "backup", and then copies the fields into instance.
	/// </summary>
	public static void load()
	{

		if (!PlayerPrefs.HasKey ("data"))
			return;
		
		string recodes = PlayerPrefs.GetString ("data");
		string json;
		JSONClass loadJSON = new JSONClass();
		try {
			json = StringCipher.Decrypt(recodes);
			loadJSON = (JSONClass)JSONNode.Parse (json);
			if(loadJSON["saveVersion"].AsInt > 0)
			{
				// These two fields are set before the hash check. If the check throws and the
				// backup also fails, they keep the values read from the rejected record.
				instance.playerID = loadJSON["playerID"];
				instance.playerName = loadJSON["playerName"];
				
				// Applies only to records whose saveVersion is above 0. A record that passes, or
				// one with no version, is copied to "backup" as the last good copy.
				if((string)loadJSON["hash"] != EncryptionHash.Md5Sum(instance.playerID + instance.playerName + (string)loadJSON["coin"] + (string)loadJSON["gem"]))
				{
					// Throwing here leads to the same fallback path as a failure to decrypt or
					// parse.
					throw new System.Exception();
				}
				else
				{
					PlayerPrefs.SetString("backup", recodes);
				}
			}
			else
			{
				PlayerPrefs.SetString("backup", recodes);
			}
		}catch {
			// Decrypts and parses the backup, and on success writes it back under "data". If no
			// backup exists or it also fails, load returns before any field below is touched.
			if(PlayerPrefs.HasKey("backup"))
			{
				recodes = PlayerPrefs.GetString("backup");
				try{
					json = StringCipher.Decrypt(recodes);
					loadJSON = (JSONClass)JSONNode.Parse (json);
					PlayerPrefs.SetString("data", recodes);
				}catch{
					return;
				}
			}
			else
			{
				return;
			}
		}

		// A record without a "lang" entry is treated as unusable, and nothing after this point is
		// applied.
		if (loadJSON == null || loadJSON["lang"] == null)
			return;

		instance.playerID = loadJSON ["playerID"];
		instance.playerName = loadJSON ["playerName"];
		instance.fbID = loadJSON ["fbID"];
		instance.googleID = loadJSON ["googleID"];

		// A missing id is stored as an empty string, not as null.
		if (instance.fbID == null)
			instance.fbID = string.Empty;
		if (instance.googleID == null)
			instance.googleID = string.Empty;
		
		SystemSettings.SettingData.instance.sfxVolume = loadJSON ["sound"].AsFloat;
		SystemSettings.SettingData.instance.musicVolume = loadJSON ["music"].AsFloat;
		SystemSettings.SettingData.instance.language = loadJSON ["lang"];
		SystemSettings.SettingData.instance.sensitivity = loadJSON ["sensitivity"].AsFloat;
		SystemSettings.SettingData.instance.movespeed = loadJSON ["movespeed"].AsFloat;

		for (int i = 0; i < instance.Glocklevel.Length; i++) 
		{
			instance.Glocklevel[i] = loadJSON ["Glocklevel" + i.ToString()].AsInt;
		}
		
		for (int i = 0; i < instance.Llocklevel.Length; i++) 
		{
			instance.Llocklevel[i] = loadJSON ["Llocklevel" + i.ToString()].AsInt;
		}

		for (int i = 0; i < instance.Slocklevel.Length; i++) 
		{
			instance.Slocklevel[i] = loadJSON ["Slocklevel" + i.ToString()].AsInt;
		}

		instance.isPlayGame = loadJSON ["isplayGame"].AsBool;
		instance.isSize = loadJSON ["issize"].AsInt;
		instance.isMode = (GameStates.GameMode)loadJSON ["ismode"].AsInt;
		instance.istexture = loadJSON ["islevel"].AsInt;
		instance.isnowscore = loadJSON ["isnowscore"].AsLong;
		instance.isnowlevel = loadJSON ["isnowlevel"].AsLong;
		instance.isnowmovecount = loadJSON ["isnowmovecount"].AsLong;
		instance.isnowtimer = loadJSON ["isnowtimer"].AsFloat;
		instance.isnownotovergame = loadJSON ["isnownotovergame"].AsBool;

		// The row count is the number of keys under "box" divided by four. For example, three
		// boxes give 12 keys and therefore 3 rows.
		instance.SaveBoxState = new safeLong[loadJSON["box"].Count / 4, 4];
		for (int i = 0; i < instance.SaveBoxState.GetLength(0); i++)
		{
			instance.SaveBoxState[i, 0] = loadJSON["box"]["value" + i.ToString()].AsLong;
			instance.SaveBoxState[i, 1] = loadJSON["box"]["x" + i.ToString()].AsLong;
			instance.SaveBoxState[i, 2] = loadJSON["box"]["y" + i.ToString()].AsLong;
			instance.SaveBoxState[i, 3] = loadJSON["box"]["q" + i.ToString()].AsLong;
		}

		instance.wallpaper = loadJSON ["wallpaper"];
		instance.tileback = loadJSON ["tileback"];

		instance.saveJSON = loadJSON;
	}

	/// <summary>
	/// Uses the length of Llocklevel as the bound for all three arrays.
	/// </summary>
	public static void ResetLockLevel()
	{
		for (int i = 0; i < instance.Llocklevel.Length; i++) 
		{
			instance.Llocklevel[i] = 0;
			instance.Glocklevel[i] = 0;
			instance.Slocklevel[i] = 0;
		}
	}

	/// <summary>
	/// Stores the board's scalar values, counts the non-null cells, allocates exactly that many
	/// rows, and then fills them in the same x-then-y order. For example, a 4x4 grid holding 5
	/// boxes gives 5 rows. It then writes everything to PlayerPrefs through save.
	/// </summary>
	public static void SaveGameBox(Box[,] _box, int _texture , long _score , long _level, long _movecount, float _timer , bool _notovergame)
	{
		instance.istexture = _texture;
		instance.isnowscore = _score;
		instance.isnowlevel = _level;
		instance.isnowmovecount = _movecount;
		instance.isnowtimer = _timer;
		instance.isnownotovergame = _notovergame;

		int _boxLength = 0;

		for (int x = 0; x < _box.GetLength(0); x++)
		{
			for (int y = 0; y < _box.GetLength(1); y++)
			{
				if (_box[x,y] != null)
				{
					_boxLength++;
				}
			}
		}

		instance.SaveBoxState = new safeLong[_boxLength, 4];
		int box = 0;
		for (int x = 0; x < _box.GetLength(0); x++)
		{
			for (int y = 0; y < _box.GetLength(1); y++)
			{
				if (_box[x,y] != null)
				{
					instance.SaveBoxState[box, 0] = _box[x,y].m_Value;
					// The current position is stored as an int, so any fractional part is dropped.
					instance.SaveBoxState[box, 1] = (int)_box[x,y].m_nowX;
					instance.SaveBoxState[box, 2] = (int)_box[x,y].m_nowY;
					
					instance.SaveBoxState[box, 3] = _box[x,y].m_QuesSpr.gameObject.activeInHierarchy ? 1 : 0;
					box++;
				}
			}
		}

		P7ASave.save ();

	}

	public static void SetGameSpeed(float speed)
	{
		Time.timeScale = 1f;
	}

	public static void Reset()
	{
		_instance = new P7ASave();
	}

	/// <summary>
	/// Replaces the shared save object, releases the game server and text effects, and then loads
	/// the "loading" scene.
	/// </summary>
	public void Restart()
	{
		P7ASave.Reset ();
		ZallaDexLogin.GameServer.Release ();
		TextEffect.Release ();
		UnityEngine.SceneManagement.SceneManager.LoadScene ("loading");
	}
}
