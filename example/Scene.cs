using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using ZallaDexLogin;

// The host's part of Unity: builds the "loading" and "Main" scenes as Unity would load them, runs frames,
// delivers taps and swipes and shows the screen as text. The tests build and drive the game through it too.
public static partial class Scene
{
	/// <summary>
	/// Seconds each engine step advances. Wait and Hold turn seconds into steps with it, so 1.5 s
	/// is 75 frames.
	/// </summary>
	public const float Frame = 0.02f;
	public static string playerName = "Player";

	// loading scene: the start and the HUD
	public static P7AHUD hud;
	public static LobbyUI lobby;
	public static SettingUI menu;
	public static SelectPanel select;
	public static NewAtvice atvice;
	public static NewMail mail;
	public static ConfirmationWindow confirm;
	public static TextEffect effects;
	// Main scene: the game
	public static GameControl game;
	public static UIControl ui;

	/// <summary>
	/// Six hex digits per colour, two per channel. BuildMain reads the first 16, so the table must
	/// hold at least that many.
	/// </summary>
	static readonly string[] s_BoxColors = { "EEE4DA", "EDE0C8", "F2B179", "F59563", "F67C5F", "F65E3B", "EDCF72", "EDCC61", "EDC850", "EDC53F", "EDC22E", "B784AB", "AA60A6", "8E44AD", "6C3483", "3C3A32" };

	public static void Setup(string name)
	{
		// Read later by BuildLoading, so it has to be set before the "loading" scene is built.
		playerName = name;
		Engine.RegisterResource("Box", MakeBox());
		Engine.RegisterResource("SVN_Art_PNG/Alto_Head", new Texture2D(64, 64));
		Engine.RegisterScene("loading", BuildLoading);
		Engine.RegisterScene("Main", BuildMain);
		Engine.RegisterScene("MjTable", BuildTable);
	}

	// a fresh machine: engine, PlayerPrefs, server and the game's static state
	public static void Reset(int seed)
	{
		// Engine state goes first, then the game's statics, so that nothing left over from an
		// earlier run is seen by the next build.
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		GameServer.Reset();
		P7ASave.Reset();
		SystemSettings.SettingData.Reset();
		TextLocalization.Language.Reset();
		// The same seed gives the same draws from UnityEngine.Random, so a run can be repeated.
		UnityEngine.Random.InitState(seed);
		MasterAudio.playedSounds.Clear();
		MasterAudio.MasterVolume = MasterAudio.PlaylistMasterVolume = 1f;
		// These statics outlive a scene. Without setting them back, a run would start with the
		// previous run's menu state, unlocks and trophies.
		GameStates.m_Menu = GameStates.MenuState.Open;
		GameStates.m_Mode = GameStates.GameMode.No;
		UnlockBoot.m_LokkiUnLock = UnlockBoot.m_SheepUnLock = false;
		NewAtvice.Trophy = null;
		NewAtvice.Daily = NewAtvice.VipTrophy = null;
	}

	// loads the "loading" scene and runs the start until the game is on the screen
	public static void Boot()
	{
		SceneManager.LoadScene("loading");
		// 30 frames are 0.6 s of game time.
		Frames(30);
	}

	static Box MakeBox()
	{
		GameObject go = new GameObject("Box");
		// The template stays inactive, so its scripts do not awake while it only serves as a
		// resource.
		go.SetActive(false);
		go.AddComponent<UISprite>();
		go.AddComponent<BoxCollider>();
		Fill(go.AddComponent<Box>());
		return go.GetComponent<Box>();
	}

	static void BuildLoading()
	{
		GameObject root = new GameObject("UI Root");
		root.AddComponent<P7ALoading>().m_PlayerName = playerName;
		hud = root.AddComponent<P7AHUD>();
		lobby = Add<LobbyUI>(root, "Lobby");
		lobby.gameObject.SetActive(false);
		menu = Add<SettingUI>(root, "Menu");
		menu.gameObject.SetActive(false);
		select = Add<SelectPanel>(root, "SelectPanel");
		select.gameObject.SetActive(false);
		atvice = Add<NewAtvice>(root, "NewAtvice");
		mail = Add<NewMail>(root, "NewMail");
		confirm = Add<ConfirmationWindow>(root, "ConfirmationWindow");
		effects = Add<TextEffect>(root, "TextEffect");
		Add<Loading>(root, "Loading");

		// Wired before Fill(hud) below, because Fill only fills fields that are still null and
		// would otherwise make a stray "lobby" child.
		hud.lobby = lobby.gameObject;
		lobby.m_MenuUI = menu;
		lobby.m_SelectUI = select;
		lobby.m_BG = new UISprite[] { Add<UISprite>(lobby.gameObject, "m_BG0"), Add<UISprite>(lobby.gameObject, "m_BG1"), Add<UISprite>(lobby.gameObject, "m_BG2") };
		// Item widths of 600 and 280. Item i sits at i times the width, so m_RBtn is at x = 1800.
		lobby.m_ModeScrollView = ScrollList(lobby.gameObject, "m_ModeScrollView", 600);
		lobby.m_TypeScrollView = ScrollList(lobby.gameObject, "m_TypeScrollView", 280);
		// the items of the lobby's lists, an item width apart: the modes, each with its start button, and the sizes
		lobby.m_GBtn = Item(lobby.m_ModeScrollView, "m_GBtn", 0);
		lobby.m_LBtn = Item(lobby.m_ModeScrollView, "m_LBtn", 1);
		lobby.m_SBtn = Item(lobby.m_ModeScrollView, "m_SBtn", 2);
		lobby.m_RBtn = Item(lobby.m_ModeScrollView, "m_RBtn", 3);
		// This item has no field. It holds place 0 so that m_5x5 sits at 280.
		Item(lobby.m_TypeScrollView, "4x4", 0);
		lobby.m_5x5 = Item(lobby.m_TypeScrollView, "m_5x5", 1).gameObject;
		lobby.m_6x6 = Item(lobby.m_TypeScrollView, "m_6x6", 2).gameObject;
		lobby.m_8x8 = Item(lobby.m_TypeScrollView, "m_8x8", 3).gameObject;
		// the panels the menu opens: closed objects of the scene beside the menu, not inside it, each with a close button
		foreach (FieldInfo f in typeof(SettingUI).GetFields())
		{
			// Set before Fill(menu), so Fill leaves these panels alone.
			if (f.FieldType != typeof(GameObject) || !f.Name.EndsWith("Panel")) continue;
			GameObject panel = Child(root, f.Name);
			f.SetValue(menu, panel);
			panel.SetActive(false);
			// Must be +=. CloseBtn already set onClick with =, so the panel still hides and the
			// menu is also marked closed.
			UIEventListener.Get(CloseBtn(panel)).onClick += delegate { GameStates.m_Menu = GameStates.MenuState.Close; };
		}
		Fill(menu);
		// The sliders exist only after Fill(menu), so they are hooked up here.
		foreach (UISlider slider in new UISlider[] { menu.m_SpeedValue, menu.m_SoundValue, menu.m_MusicValue })
			slider.onChange.Add(new EventDelegate(menu, "SetOther"));
		// The mail script and the HUD share the menu's mail panel object.
		hud.mailPanel = mail.m_MailPanel = menu.m_MailPanel;
		hud.checkinPanel = menu.m_CheckinPanel;
		atvice.m_TrophyPanel = menu.m_TrophyPanel;
		atvice.m_DailyPanel = menu.m_DailyPanel;
		// Filled last, so only fields still unset after the wiring above get placeholder children.
		foreach (Component c in new Component[] { hud, lobby, select, atvice, mail, confirm, effects }) Fill(c);
		// the badges start off; a lit badge shows its name on the screen
		foreach (GameObject badge in new[] { atvice.m_NewTrophyMask[0], atvice.m_NewDailyMask[0], mail.m_NewMailMask[0] })
		{
			// Fill makes arrays of one element, so index 0 is each badge.
			Add<UILabel>(badge, "label").text = badge.name;
			badge.SetActive(false);
		}
		UIToggle[] themes = { select.m_NoneToggle, select.m_LokkiToggle, select.m_SheepToggle };
		// Toggles 0 to 2 call SetTexture0 to SetTexture2.
		for (int i = 0; i < 3; i++) Click(themes[i].gameObject, select, "SetTexture" + i);
		// These read panels that the reflection loop put on the menu, so they must run after it.
		BuildFriends();
		BuildGuild();
		BuildPanels(root);
	}

	static UIPanel ScrollList(GameObject parent, string name, float itemWidth)
	{
		// The list lives in a "<name>Holder" child. An itemWidth of 0 marks a list that does not
		// snap, and Screen then prints only its name.
		UIPanel panel = Add<UIPanel>(Child(parent, name + "Holder"), name);
		panel.gameObject.AddComponent<UIScrollView>().itemWidth = itemWidth;
		return panel;
	}

	static UISprite Item(UIPanel list, string name, int i)
	{
		GameObject go = Button(list.gameObject, name);
		// For example, item 2 of the 280-wide list sits at x = 560.
		go.transform.localPosition = new Vector3(i * list.GetComponent<UIScrollView>().itemWidth, 0, 0);
		return go.GetComponent<UISprite>();
	}

	static void BuildMain()
	{
		new GameObject("GameStates").AddComponent<GameStates>();
		GameObject root = new GameObject("Game");
		game = root.AddComponent<GameControl>();
		ui = Add<UIControl>(root, "UI");
		ui.gameObject.SetActive(false);
		game.m_UIControl = ui;
		// The lobby and the menu are the loading scene's statics, so "Main" has to load after
		// "loading".
		lobby.m_GameControl = game;
		ui.m_MenuUI = menu;
		ui.m_RankPanel = menu.m_RankPanel;
		ui.m_ShopPanel = menu.m_ShopPanel;
		ui.m_DailyPanel = menu.m_DailyPanel;
		ui.m_TrophyPanel = menu.m_TrophyPanel;
		// These fields are set before Fill(ui) and Fill(game) at the end, so Fill keeps them.
		ui.m_StartBtn = Button(Child(root, "StartPanel"), "m_StartBtn");
		GameObject over = Child(root, "OverPanel");
		ui.m_OverBtn = Button(over, "m_OverBtn");
		ui.m_OverScoreTxt = Add<UILabel>(over, "m_OverScoreTxt");
		ui.m_OverBestScoreTxt = Add<UILabel>(over, "m_OverBestScoreTxt");
		over.SetActive(false);
		ui.m_ContinueGamePanel = Child(root, "ContinueGamePanel");
		ui.m_ContinueGameTimeTxt = Add<UILabel>(ui.m_ContinueGamePanel, "m_ContinueGameTimeTxt");
		ui.m_ContinueGameTxt = Add<UILabel>(ui.m_ContinueGamePanel, "m_ContinueGameTxt");
		ui.m_ContinueGameGemValue = Add<UILabel>(ui.m_ContinueGamePanel, "m_ContinueGameGemValue");
		ui.m_YesBtn = Button(ui.m_ContinueGamePanel, "m_YesBtn");
		ui.m_NoBtn = Button(ui.m_ContinueGamePanel, "m_NoBtn");
		ui.m_ContinueGamePanel.SetActive(false);
		game.m_EliminateCloseBtn = Button(Child(root, "EliminatePanel"), "m_EliminateCloseBtn");
		// Hides the whole eliminate panel, the button's parent, until it is needed.
		game.m_EliminateCloseBtn.transform.parent.gameObject.SetActive(false);
		game.m_BoxParent = Child(root, "Boxes").transform;
		game.m_BoxWindows = new UISprite[4];
		for (int i = 0; i < 4; i++) game.m_BoxWindows[i] = Add<UISprite>(root, "m_BoxWindow" + i);
		game.m_Effect = new FX[5];
		for (int i = 0; i < 5; i++)
		{
			game.m_Effect[i] = Add<FX>(root, "m_Effect" + i);
			game.m_Effect[i].lifeTime = 1.5f;
			Fill(game.m_Effect[i]);
			game.m_Effect[i].gameObject.SetActive(false);
		}
		game.m_BoxColor = new Color[16];
		for (int i = 0; i < 16; i++)
			game.m_BoxColor[i] = new Color(Convert.ToInt32(s_BoxColors[i].Substring(0, 2), 16) / 255f, Convert.ToInt32(s_BoxColors[i].Substring(2, 2), 16) / 255f, Convert.ToInt32(s_BoxColors[i].Substring(4, 2), 16) / 255f);
		game.m_BoxValueColor = new Color[] { new Color(0.47f, 0.43f, 0.4f), Color.white };
		// Falls from 1 to 0, unlike the rising default that Fill gives.
		game.m_WarnCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		Fill(ui);
		Fill(game);
		// m_UnLockControl is created by Fill(game), so it can only be hidden after that call.
		game.m_UnLockControl.gameObject.SetActive(false);
	}

	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	// a button or panel: a sprite that takes touches
	public static GameObject Button(GameObject parent, string name)
	{
		// Child has already given it a BoxCollider. The sprite is what makes it show as a button.
		GameObject go = Child(parent, name);
		go.AddComponent<UISprite>();
		return go;
	}

	// a close button that hides its panel
	public static GameObject CloseBtn(GameObject panel)
	{
		GameObject button = Button(panel, "CloseBtn");
		// Assigns with =, replacing any earlier handler. Later handlers must be added with +=.
		UIEventListener.Get(button).onClick = delegate { panel.SetActive(false); };
		return button;
	}

	// a UIButton that calls target.method, with the argument set in the inspector if any
	public static void Click(GameObject button, MonoBehaviour target, string method, UnityEngine.Object arg = null)
	{
		EventDelegate d = new EventDelegate(target, method);
		// With no argument the delegate takes no parameters.
		if (arg != null) d.parameters = new[] { new EventDelegate.Parameter(arg) };
		button.AddComponent<UIButton>().onClick.Add(d);
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		// Every object gets a collider, so Tappable decides by scripts and by whether the collider
		// is enabled.
		go.AddComponent<BoxCollider>();
		// worldPositionStays is false, so the child keeps a local position of zero under its
		// parent.
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// fills every public field of a scene component that the scene left empty with a new child object
	public static void Fill(Component c)
	{
		// Only public instance fields are filled. A field of an array of scene types gets one
		// element named field name plus "0".
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type t = f.FieldType;
			// the game's control is the Main scene's, set when that scene loads
			if (f.GetValue(c) != null || f.IsDefined(typeof(HideInInspector)) || t == typeof(GameControl)) continue;
			// The default curve rises from 0 to 1.
			if (t == typeof(AnimationCurve)) f.SetValue(c, new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));
			else if (t.IsArray && IsSceneType(t.GetElementType()))
			{
				Array a = Array.CreateInstance(t.GetElementType(), 1);
				a.SetValue(Make(c, t.GetElementType(), f.Name + "0"), 0);
				f.SetValue(c, a);
			}
			else if (IsSceneType(t)) f.SetValue(c, Make(c, t, f.Name));
		}
	}

	static bool IsSceneType(Type t)
	{
		// Abstract components cannot be added, so such fields are left null.
		return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
	}

	static object Make(Component owner, Type t, string name)
	{
		if (t == typeof(GameObject)) return Button(owner.gameObject, name);
		GameObject go = Child(owner.gameObject, name);
		// A second Transform cannot be added, so a Transform field takes the child's own.
		if (t == typeof(Transform)) return go.transform;
		Component c = go.AddComponent(t);
		// Only the game's own types are filled recursively. Engine and library components keep
		// their defaults.
		if (t.Assembly == typeof(GameControl).Assembly) Fill(c);
		return c;
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Engine.Step(Frame);
	}

	// runs frames until the tiles have stopped moving
	public static void Settle()
	{
		Frames(2);
		// After 2 frames to get a move started, it runs up to 200 more (4 s) while the game is in
		// Move or a Box coroutine runs. It stops at the cap even if tiles still move.
		for (int i = 0; i < 200 && (game.m_State == GameControl.GameState.Move || Engine.CoroutineCount<Box>() > 0); i++) Frames(1);
	}

	public static void Swipe(string direction)
	{
		Vector2 from = new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);
		// Any direction other than up, down or left counts as right. The drag is 200 units from
		// the screen centre.
		Vector2 d = direction == "up" ? new Vector2(0, 200) : direction == "down" ? new Vector2(0, -200) : direction == "left" ? new Vector2(-200, 0) : new Vector2(200, 0);
		// Began, Moved and Ended each get a frame of their own, and SetTouches() then clears the
		// touch.
		Engine.SetTouches(new Touch(TouchPhase.Began, from));
		Frames(1);
		Engine.SetTouches(new Touch(TouchPhase.Moved, from + d));
		Frames(1);
		Engine.SetTouches(new Touch(TouchPhase.Ended, from + d));
		Frames(1);
		Engine.SetTouches();
		Settle();
	}

	public static bool Tap(string name)
	{
		GameObject go = Find(name);
		// Returns false if nothing is found or UICamera refuses the tap. Only then are no frames
		// run.
		if (go == null || !UICamera.Tap(go)) return false;
		Frames(30);
		return true;
	}

	// the player types into a shown input, a character at a time, then submits it
	public static bool Type(string name, string text)
	{
		GameObject go = Find(name);
		UIInput input = go == null ? null : go.GetComponent<UIInput>();
		if (input == null) return false;
		string typed = string.Empty;
		foreach (char c in text)
		{
			// Each key adds to what the input kept. If its onChange drops a character, the next
			// key builds on the kept text, as for a real player.
			input.Type(typed + c);
			typed = input.value;
		}
		input.Submit();
		Frames(30);
		return true;
	}

	// the player drags a shown list by dy units, positive up, or a slider's thumb by dy of its length
	public static bool Drag(string name, float dy)
	{
		GameObject go = Find(name);
		UIScrollView view = go == null ? null : go.GetComponent<UIScrollView>();
		UISlider slider = go == null ? null : go.GetComponent<UISlider>();
		// A slider is checked before a scroll view. Its value is clamped to 0..1, so 0.8 + 0.5
		// gives 1.
		if (slider != null) slider.Drag(Mathf.Clamp01(slider.value + dy));
		else if (view != null) view.MoveRelative(new Vector3(0, dy, 0));
		else return false;
		Frames(30);
		return true;
	}

	// the player holds a shown object down for some seconds, then lets go without a tap: the screen while it was held
	public static string Hold(string name, float seconds)
	{
		GameObject go = Find(name);
		// Returns null when nothing is found or the press is refused. The screen is taken before
		// the release, e.g. 0.5 s is 25 frames.
		if (go == null || !UICamera.Press(go, true)) return null;
		Frames(Mathf.RoundToInt(seconds / Frame));
		string held = Screen();
		UICamera.Press(go, false);
		return held;
	}

	public static void Wait(float seconds)
	{
		Frames(Mathf.RoundToInt(seconds / Frame));
		Settle();
	}

	// a shown object by name, or a tappable one by "Parent/name" where the name repeats, and "Parent/name#k" for the k-th of cloned rows;
	// a tile by its place on the printed board, "row,column" counted from 1 at the top left
	public static GameObject Find(string path)
	{
		// k defaults to 1. A board place is tried first, and only while a game exists, so "2,3"
		// gives Tile(1, 2).
		int slash = path.LastIndexOf('/'), hash = path.LastIndexOf('#'), k = 1, row, column;
		string[] place = path.Split(',');
		if (game != null && place.Length == 2 && int.TryParse(place[0], out row) && int.TryParse(place[1], out column)) return Tile(row - 1, column - 1);
		// GameObject.Find returns active objects only.
		if (slash < 0) return GameObject.Find(path);
		// Only a "#" after the last slash counts. A non-number there leaves k at 0, and nothing is
		// found.
		if (hash > slash && int.TryParse(path.Substring(hash + 1), out k)) path = path.Substring(0, hash);
		List<GameObject> found = Shown().FindAll(go => go.transform.parent != null && go.transform.parent.name + "/" + go.name == path && Tappable(go));
		return k >= 1 && k <= found.Count ? found[k - 1] : null;
	}

	static string PathOf(GameObject go, List<GameObject> taps)
	{
		// The inverse of Find. The bare name is used when it is unique among tappables, otherwise
		// "Parent/name", with "#k" counted from 1 in Shown order.
		if (taps.FindAll(t => t.name == go.name).Count == 1) return go.name;
		string path = go.transform.parent.name + "/" + go.name;
		List<GameObject> same = taps.FindAll(t => t.transform.parent != null && t.transform.parent.name + "/" + t.name == path);
		return same.Count == 1 ? path : path + "#" + (same.IndexOf(go) + 1);
	}

	static List<GameObject> Shown()
	{
		List<GameObject> shown = new List<GameObject>();
		// Depth first in root order. This is the order that "#k" counts in.
		foreach (GameObject root in Engine.Roots()) Walk(root.transform, shown);
		return shown;
	}

	static void Walk(Transform t, List<GameObject> shown)
	{
		// Tile subtrees are skipped. Tiles are printed only as the board.
		if (!t.gameObject.activeInHierarchy || t.GetComponent<Box>() != null) return;
		shown.Add(t.gameObject);
		for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), shown);
	}

	static bool Tappable(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		// Objects without a collider can still count as tappable.
		if (c != null && !c.enabled) return false;
		foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
			if (m.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null || m.GetType().GetMethod("OnPress", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null) return true;
		return false;
	}

	static readonly float[] s_Spacing = { 160, 135, 115, 87 };

	/// <summary>
	/// m_Size 0 to 3 picks the side, 4, 5, 6 or 8, and the matching s_Spacing.
	/// </summary>
	static int BoardSize() { return new[] { 4, 5, 6, 8 }[game.m_Size]; }

	// the row and column of a tile on the board
	static int[] Place(Box box)
	{
		// On 4x4: step 160, first = -160 * 3 / 2 = -240. A tile at (80, -80) is row (240 + 80) /
		// 160 = 2 and column (80 + 240) / 160 = 2, counted from 0 at the top left.
		float step = s_Spacing[game.m_Size], first = -step * (BoardSize() - 1) / 2;
		return new[] { Mathf.RoundToInt((-first - box.transform.localPosition.y) / step), Mathf.RoundToInt((box.transform.localPosition.x - first) / step) };
	}

	static GameObject Tile(int row, int column)
	{
		for (int i = 0; i < game.m_BoxParent.childCount; i++)
		{
			Box box = game.m_BoxParent.GetChild(i).GetComponent<Box>();
			// Inactive tiles are skipped. The first active tile at the place is returned, or null.
			if (!box.gameObject.activeInHierarchy) continue;
			int[] p = Place(box);
			if (p[0] == row && p[1] == column) return box.gameObject;
		}
		return null;
	}

	// the tiles as the player sees them: values, ? for hidden tiles, . for empty cells
	public static string[,] Board()
	{
		string[,] cells = new string[BoardSize(), BoardSize()];
		for (int i = 0; i < game.m_BoxParent.childCount; i++)
		{
			Box box = game.m_BoxParent.GetChild(i).GetComponent<Box>();
			if (!box.gameObject.activeInHierarchy) continue;
			int[] p = Place(box);
			// "?" wins over a value. If the value text is hidden, the changing value is shown
			// instead.
			cells[p[0], p[1]] = box.m_QuesSpr.gameObject.activeSelf ? "?" : box.m_ValueTxt.gameObject.activeSelf ? box.m_ValueTxt.text : box.m_ChangeValue.text;
		}
		return cells;
	}

	// the shown item a snapping list is centred on
	static string Centred(UIScrollView view)
	{
		string centred = null;
		float best = float.MaxValue, x = view.GetComponent<UIPanel>().clipOffset.x;
		for (int i = 0; i < view.transform.childCount; i++)
		{
			Transform t = view.transform.GetChild(i);
			// Inactive children are skipped. On a tie the earlier child stays. With no active
			// child the result is null.
			if (!t.gameObject.activeSelf || Mathf.Abs(t.localPosition.x - x) >= best) continue;
			best = Mathf.Abs(t.localPosition.x - x);
			centred = t.name;
		}
		return centred;
	}

	// the board (also while a tile to remove is chosen), then each shown panel (a shown child of a scene root) by name: its texts,
	// and what can be tapped, typed into or dragged (a snapping list with the item it is centred on); then a shown tooltip
	public static string Screen()
	{
		StringBuilder s = new StringBuilder();
		// The board is printed only while the game UI or the eliminate panel shows.
		if (game != null && game.gameObject.activeInHierarchy && (ui.gameObject.activeInHierarchy || game.m_EliminateCloseBtn.activeInHierarchy))
		{
			string[,] cells = Board();
			for (int y = 0; y < cells.GetLength(0); y++)
			{
				// Each cell is padded to 6 characters. Empty cells stay null and print as ".".
				for (int x = 0; x < cells.GetLength(1); x++) s.Append((cells[y, x] ?? ".").PadLeft(6));
				s.AppendLine();
			}
		}
		// Tappables are gathered over the whole scene, so PathOf's uniqueness matches what Find
		// searches.
		List<GameObject> taps = Shown().FindAll(Tappable);
		foreach (GameObject root in Engine.Roots())
			for (int i = 0; i < root.transform.childCount; i++)
			{
				List<GameObject> panel = new List<GameObject>();
				Walk(root.transform.GetChild(i), panel);
				List<string> texts = new List<string>(), tap = new List<string>(), type = new List<string>(), drag = new List<string>();
				foreach (GameObject go in panel)
				{
					UILabel label = go.GetComponent<UILabel>();
					if (label != null && label.text.Length > 0) texts.Add(label.text.Replace("\n", " / "));
					if (go.GetComponent<UITextList>() != null) texts.AddRange(go.GetComponent<UITextList>().paragraphs);
					if (taps.Contains(go)) tap.Add(PathOf(go, taps));
					if (go.GetComponent<UIInput>() != null) type.Add(go.name + "=\"" + go.GetComponent<UIInput>().value + "\"");
					UIScrollView view = go.GetComponent<UIScrollView>();
					if (view != null) drag.Add(view.itemWidth > 0 ? go.name + "=" + Centred(view) : go.name);
					// The invariant culture prints 0.5 as "0.5" on any machine.
					if (go.GetComponent<UISlider>() != null) drag.Add(go.name + "=" + go.GetComponent<UISlider>().value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
				}
				// A panel with no text and nothing to tap is left out, even if it has inputs or
				// sliders.
				if (texts.Count + tap.Count == 0) continue;
				s.AppendLine("[" + root.transform.GetChild(i).name + "]" + (texts.Count > 0 ? " " + string.Join(" | ", texts) : ""));
				if (tap.Count > 0) s.AppendLine("   tap: " + string.Join(" ", tap));
				if (type.Count > 0) s.AppendLine("   type: " + string.Join(" ", type));
				if (drag.Count > 0) s.AppendLine("   drag: " + string.Join(" ", drag));
			}
		if (UITooltip.shownText != null) s.AppendLine("[tooltip] " + UITooltip.shownText.Replace("\n", " / "));
		return s.Append(TableScreen()).ToString();
	}
}
