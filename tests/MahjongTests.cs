/*
 * Drives the mahjong table scene through its cheat panel and checks several smaller scene scripts
 * on bare game objects. Table boots the scene, grants gems and buys items on the test server, then
 * caches the table and cheat panel that Select, Usable and Use act on, so each cheat test calls it
 * first. Select reopens the panel from the table's button, picks a tab and taps an item by name.
 * Use then taps the use button only when Usable finds its collider enabled and both button and
 * text white. Dispose restores a 720 by 1280 screen for the tests that change it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;
using ZallaDexLogin;
using O = CamAspectRatioAdjust.orientationType;

// The scripts shared with the mahjong game, on the host's mahjong table scene.
public class MahjongTests : GameTest
{
	MjGameControl table;
	CheatControl cheat;

	// the player logged in with these items, at the table
	void Table(params string[] bought)
	{
		Scene.BootTable();
		// The 1000 gems are earned before the purchases, and each purchase buys one unit, so an id
		// listed twice ends with two owned.
		GameServer.statsQuery(new StatsQuery(StatsAction.earn, "gem", 1000), GameServer.EmptyCallback);
		foreach (string id in bought)
			GameServer.itemQuery(new ItemQuery(ItemAction.buy, id, 1), GameServer.EmptyCallback);
		table = Scene.table;
		cheat = Scene.cheat;
	}

	// the player opens the cheat panel with the table's cheat button (closed first if still open) on a tab and touches an item
	void Select(int tab, string item)
	{
		// The panel is hidden by hand and the cheat button shown again, because the panel is
		// reopened through that button and the tap on it is asserted to succeed.
		if (cheat.gameObject.activeSelf)
		{
			cheat.gameObject.SetActive(false);
			table.cheatButton.SetActive(true);
		}
		Assert.True(Tap(table.cheatButton.transform));
		Scene.Frames(1);
		Tap(cheat.switches[tab]);
		// A null item only switches the tab and leaves no item selected.
		if (item != null)
			Assert.True(Tap(cheat.buttons.First(b => b.name == item)));
	}

	/// <summary>
	/// Usable means the use button takes touches and is drawn white with white text; a grey button
	/// or a disabled collider counts as not usable.
	/// </summary>
	bool Usable() { return cheat.useButton.collider.enabled && cheat.useButton.color == Color.white && cheat.buttonText.color == Color.white; }

	bool Use(string item, int tab)
	{
		Select(tab, item);
		// The && short-circuits, so an unusable item is never tapped and Use returns false.
		return Usable() && Tap(cheat.useButton);
	}

	static int Revealed(MjPlayer p) { return p.revealed.Count(r => r); }

	static bool Tap(Component c) { return UICamera.Tap(c.gameObject); }

	/// <summary>
	/// The object is created inactive so the components added to it stay dormant until the test has
	/// set their fields and activates it.
	/// </summary>
	static GameObject Off(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	public override void Dispose()
	{
		// SetScreen changes shared engine state, so the portrait default is put back before the
		// base cleanup.
		Engine.SetScreen(720, 1280);
		base.Dispose();
	}

	[Fact]
	public void CheatItemsShowTheirTabAndPeekingRevealsTheRivalsTiles()
	{
		Table("SPY001", "SPY001");
		// The wall holds what is left of the 144 tiles after four hands of 16 and every flower set
		// aside; with 3 flowers that is 144 − 64 − 3 = 77.
		Assert.Equal(144 - 64 - table.players.Sum(p => p.flowers.Count), table.wall.Count);
		Assert.All(table.players, p => Assert.Equal(16, p.hand.Count));
		Select(1, null);
		// The draw tab lists only DR001 to DR005 by sprite, and its switch alone is white; the use
		// button stays hidden while no item is touched.
		Assert.Equal("DR001 DR002 DR003 DR004 DR005".Split(' '), cheat.buttons.Where(b => b.gameObject.activeSelf).Select(b => b.sprite.spriteName));
		Assert.Equal(new[] { Color.grey, Color.white, Color.grey }, cheat.switches.Select(t => t.myWidget[0].color));
		Assert.False(cheat.useButton.gameObject.activeSelf);

		// Sounds are cleared here so that the check below sees only what the peek plays, and every
		// one of those must be a click.
		MasterAudio.playedSounds.Clear();
		Select(0, "SPY001");
		Assert.Equal("SeeBtn_On", cheat.buttons[0].back.spriteName);
		Assert.Equal("Big peek\nSee 8 tiles of each rival.", cheat.descrption.text);
		Assert.Equal("Owned: 2", cheat.qty.text);
		Assert.True(Tap(cheat.useButton));
		Assert.Equal(1, GameServer.ItemList["SPY001"].AsInt);
		// The first player has nothing revealed, each of the three rivals shows 8 tiles, and one
		// of the two SPY001 is used up.
		Assert.Equal(new[] { 0, 8, 8, 8 }, table.players.Select(Revealed));
		Assert.True(table.cheatButton.activeSelf && !cheat.gameObject.activeSelf);
		// The peek spawns its effect as a clone under the table, and after 60 frames the effect
		// has switched itself off.
		Transform fx = table.transform.Find("SPY001(Clone)");
		Assert.True(fx.gameObject.activeSelf);
		Assert.All(MasterAudio.playedSounds, s => Assert.Equal("Click", s));
		Scene.Frames(60);
		Assert.False(fx.gameObject.activeSelf);

		Select(0, "SPY002");
		Assert.Equal("Owned: 0", cheat.qty.text);
		// With none owned, the use button is both disabled and grey.
		Assert.False(cheat.useButton.collider.enabled || cheat.useButton.color != Color.grey);
	}

	[Fact]
	public void DrawItemsOneAtATimeTheFlowerOnceAndOnlyFromTheWall()
	{
		Table("DR001", "DR002", "DR003", "DR005", "DR005");
		// DR001 puts a tile with tens digit 1 at the front of the wall, where the next draw takes
		// it.
		Assert.True(Use("DR001", 1));
		Assert.InRange(table.wall[0], 11, 19);
		Select(1, "DR002");
		// While that draw is pending, the first button shows its activated mark and no other draw
		// item can be used.
		Assert.True(cheat.buttons[0].activated.enabled);
		Assert.False(Usable());

		// the table's draw takes the reserved tile and clears the draw cheat
		Assert.InRange(table.players[0].Draw(), 11, 19);
		// cheatDraw is a static field, and it is set back to none before each further draw item is
		// tried.
		CheatControl.cheatDraw = CheatDraw.none;
		Assert.True(Use("DR005", 1));
		// DR005 puts a tile from 51 to 58 at the front. Two were bought, yet after one use it is
		// refused in this deal while DR002 is usable.
		Assert.InRange(table.wall[0], 51, 58);
		CheatControl.cheatDraw = CheatDraw.none;
		Select(1, "DR005");
		Assert.False(Usable());
		Select(1, "DR002");
		Assert.True(Usable());

		// With every tile of tens digit 3 gone from the wall, DR003 stays unusable even though one
		// is owned.
		table.wall.RemoveAll(t => t / 10 == 3);
		Select(1, "DR003");
		Assert.Equal("Owned: 1", cheat.qty.text);
		Assert.False(Usable());

		// A new deal makes DR005 usable again with the second copy still owned.
		table.Deal();
		Select(1, "DR005");
		Assert.True(Usable());
	}

	[Fact]
	public void SpecialItemsFlagOnceSwapTheDrawAndMarkTilesARivalWinsWith()
	{
		Table("SP003", "SP003", "SP004", "SP004", "SP001", "SP001");
		// SP003 works once: after use its button is marked activated and it can't be used again,
		// even with a second copy owned.
		Assert.True(Use("SP003", 2));
		Select(2, "SP003");
		Assert.True(cheat.buttons[2].activated.enabled);
		Assert.False(Usable());

		var wall = table.wall.ToList();
		// SP004 changes the front tile but keeps the same tiles overall, since the sorted lists
		// match; unlike SP003 it can be used a second time.
		Assert.True(Use("SP004", 2));
		Assert.NotEqual(wall[0], table.wall[0]);
		Assert.Equal(wall.OrderBy(t => t), table.wall.OrderBy(t => t));
		Assert.True(Use("SP004", 2));

		// rivals wait on 13 (19 leaves 11 12), nothing (18 19 21, 41 42 43 are no sets), 45 or 47
		string[] hands = { "13 19 21 43 47 45 46 11 12 14 15 16 17 31 32 33", "11 12 21 22 23 31 32 33 41 41 41 45 45 45 19 19",
			"18 19 41 42 43 25 25 25 26 26 26 27 27 27 28 28", "14 15 16 24 25 26 34 35 36 44 44 44 45 45 47 47" };
		for (int i = 0; i < 4; i++)
			table.players[i].hand = hands[i].Split(' ').Select(int.Parse).ToList();
		Assert.True(Use("SP001", 2));
		// SP001 marks the tiles in the first player's hand that some rival waits on, in hand
		// order: 13, then 47, then 45. A second use is refused.
		Assert.Equal(new[] { 13, 47, 45 }, table.players[0].hand.Where((t, i) => table.players[0].marked[i]));
		Select(2, "SP001");
		Assert.False(Usable());

		// A new deal leaves both static flags SureWin and ShowDanger false.
		table.Deal();
		Assert.False(CheatControl.SureWin || CheatControl.ShowDanger);
	}

	[Fact]
	public void PeekingOneRivalIsRandomAndAFailedUseChangesNothing()
	{
		Table("SPY004", "SPY006");
		// Offline the use fails. The panel stays open with the table button hidden, no tile is
		// revealed, and the item is kept for the retry below.
		GameServer.Online = false;
		Assert.True(Use("SPY004", 0));
		Assert.True(cheat.gameObject.activeSelf && !table.cheatButton.activeSelf);
		Assert.Equal(0, table.players.Sum(Revealed));
		GameServer.Online = true;
		Assert.True(Use("SPY004", 0));
		// SPY004 reveals all 16 tiles of one rival chosen at random, so the counts are sorted
		// before comparing. SPY006 then adds 6 more for 22 in all, and the spent SPY004 leaves no
		// entry in ItemList.
		Assert.Equal(new[] { 0, 0, 16 }, table.players.Skip(1).Select(Revealed).OrderBy(n => n));
		Assert.True(Use("SPY006", 0));
		Assert.Equal(22, table.players.Sum(Revealed));
		Assert.True(GameServer.ItemList["SPY004"] == null);
	}

	[Fact]
	public void StartHandItemIsShownThenRecordedAsTheStartCheatAndUsed()
	{
		Scene.BootTable();
		GameServer.itemQuery(new ItemQuery(ItemAction.buy, "SP003", 1), GameServer.EmptyCallback);
		StartHandControl hand = Scene.startHand;
		GameObject panel = hand.gameObject;
		// The panel's items are found by child name; the first is owned once and the second not at
		// all.
		UISprite[] items = { panel.transform.Find("SP003").GetComponent<UISprite>(), panel.transform.Find("SP005").GetComponent<UISprite>() };
		Transform cancel = panel.transform.Find("cancel");

		Tap(items[1]);
		Assert.Equal("Chow all\nChow from any player.", hand.descrption.text);
		Assert.Equal("Owned: 0", hand.qty.text);
		Assert.Equal("TuMiKoMiBtn_On", items[1].spriteName);
		// An unowned item leaves the use button grey and the tap on it fails. Selecting the owned
		// item turns the other sprite off and the text white.
		Assert.False(Tap(hand.useButton));
		Assert.Equal(Color.grey, hand.buttonText.color);
		Tap(items[0]);
		Assert.Equal("Owned: 1", hand.qty.text);
		Assert.Equal("TuMiKoMiBtn_Off", items[1].spriteName);
		Assert.Equal(Color.white, hand.buttonText.color);
		Tap(cancel);
		Assert.False(panel.activeSelf);
		panel.SetActive(true);
		// Reopening after cancel clears the selection: the concatenation equals the off sprite
		// name only when description and quantity are empty, and the use button is hidden.
		Assert.Equal("TuMiKoMiBtn_Off", items[0].spriteName + hand.descrption.text + hand.qty.text);
		Assert.False(hand.useButton.gameObject.activeSelf);

		Tap(items[0]);
		Tap(hand.useButton);
		// Using the item stores its id in the static startCheat, consumes the only copy and closes
		// the panel.
		Assert.Equal("SP003", MjGameControl.startCheat);
		Assert.True(GameServer.ItemList["SP003"] == null);
		Assert.False(panel.activeSelf);
	}

	[Fact]
	public void APanelWithTheLobbyFlagCoversTheLobbyWhileShown()
	{
		Scene.BootTable();
		Assert.False(MjHUD.m_InLobby);
		// Closing the start hand panel with cancel sets the static m_InLobby flag.
		Tap(Scene.startHand.transform.Find("cancel"));
		Assert.True(MjHUD.m_InLobby);
	}

	[Fact]
	public void GuidearrowsCycleTheirSpritesEveryStep()
	{
		UISprite arrows = new GameObject("arrows").AddComponent<UISprite>();
		arrows.gameObject.AddComponent<Guidearrows>().m_FPS = 0.2f;
		float[] steps = { 0.1f, 0.15f, 0.1f, 0.15f, 0.25f };
		// With m_FPS 0.2, elapsed times of 0.1, 0.25, 0.35, 0.5 and 0.75 give the suffixes "",
		// "a", "a", "b" and "". That is one change per 0.2, returning to the first after three;
		// only the text after the tenth character is compared.
		Assert.Equal(new[] { "", "a", "a", "b", "" }, steps.Select(dt => { Engine.Step(dt); return arrows.spriteName.Substring(10); }));
	}

	[Fact]
	public void SubRadioSpriteSwitchesSpriteAndWhenSetPosition()
	{
		SubRadioSprite radio = new GameObject("tab").AddComponent<SubRadioSprite>();
		UISprite sprite = radio.gameObject.AddComponent<UISprite>();
		radio.activeSprite = "TabOn";
		radio.inactiveSprite = "TabOff";
		radio.onPos = new Vector3(0, 10, 0);
		radio.switchOn();
		Assert.Equal("TabOn", sprite.spriteName);
		// switchOn alone only swaps the sprite; once rePosition is true it also moves the
		// transform to onPos.
		Assert.Equal(0, radio.transform.localPosition.y);
		radio.rePosition = true;
		radio.switchOff();
		Assert.Equal("TabOff", sprite.spriteName);
		radio.switchOn();
		Assert.Equal(10, radio.transform.localPosition.y);
	}

	[Fact]
	public void LevelItemLocksUnlocksOpensAndCloses()
	{
		LevelItem level = new GameObject("level").AddComponent<LevelItem>();
		Scene.Fill(level);
		level.Lock();
		Assert.Equal(Color.gray, level.m_LockObj[0].color);
		Assert.False(Tap(level.m_Btn));
		level.UnLock();
		Assert.Equal(Color.white, level.m_LockObj[0].color);
		Assert.True(Tap(level.m_Btn));
		level.Close();
		Assert.False(level.gameObject.activeSelf);
		level.Open();
		Assert.True(Tap(level.m_Btn));
	}

	[Fact]
	public void CameraMovesBackOnScreensWiderThanNineBySixteen()
	{
		Func<int, int, O, float> camera = (w, h, o) =>
		{
			// init and needFix are private statics, and they are set false by reflection before
			// each camera so that every screen size starts from the same static state.
			foreach (string f in new[] { "init", "needFix" })
				typeof(CamAspectRatioAdjust).GetField(f, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
			Engine.SetScreen(w, h);
			CamAspectRatioAdjust cam = new GameObject("Camera").AddComponent<CamAspectRatioAdjust>();
			cam.transform.localPosition = new Vector3(0, 1, -10);
			cam.orientation = o;
			Scene.Frames(1);
			return cam.transform.localPosition.z;
		};
		// A 9:16 portrait screen keeps z at −10. A 1080 by 1440 screen is 3:4, and 0.75 / 0.5625 =
		// 1.333 moves the camera to −13.333; 4:3 against 16:9 in landscape gives the same result.
		Assert.Equal(-10f, camera(720, 1280, O.vertical));
		Assert.Equal(-13.333f, camera(1080, 1440, O.vertical), 3);
		Assert.Equal(-10f, camera(1280, 720, O.horizontal));
		Assert.Equal(-13.333f, camera(1440, 1080, O.horizontal), 3);
	}

	[Fact]
	public void SpriteGFXFadesAndScalesByItsCurvesInScaledOrUnscaledTime()
	{
		GameObject go = Off("gfx");
		go.transform.localScale = new Vector3(2, 2, 1);
		SpriteGFX gfx = go.AddComponent<SpriteGFX>();
		SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
		gfx.duration = 2;
		gfx.alphaCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		gfx.scaleCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 2));
		go.SetActive(true);
		Time.timeScale = 0.5f;
		// Select is lazy, so the four steps run once, when Assert.Equal enumerates seen.
		var seen = Enumerable.Range(0, 4).Select(i =>
		{
			gfx.ignoreTimeScale = i > 0;
			Engine.Step(1);
			return (sprite.color.a, go.transform.localScale.x);
		});
		// With a duration of 2 and a timeScale of 0.5, the first scaled second advances 0.5 s to t
		// 0.25, giving alpha 1 − 0.25 = 0.75 and scale 2 × 1.25 = 2.5. Unscaled seconds then reach
		// t 0.75 for (0.25, 3.5) and clamp at the end for (0, 4).
		Assert.Equal(new[] { (0.75f, 2.5f), (0.25f, 3.5f), (0f, 4f), (0f, 4f) }, seen);
		go.SetActive(false);
		// Turning the object off and on restarts the effect, so one more unscaled second gives t
		// 0.5 and alpha 0.5.
		go.SetActive(true);
		Engine.Step(1);
		Assert.Equal(0.5f, sprite.color.a);
	}

	[Fact]
	public void RepeatSpriteBoundaryTilesItsSpriteMirroredAroundItself()
	{
		GameObject go = Off("wall");
		go.transform.localPosition = new Vector3(10, 5, 0);
		go.transform.localScale = new Vector3(2, 2, 1);
		MjTextureController textures = go.AddComponent<MjTextureController>();
		RepeatSpriteBoundary repeat = go.AddComponent<RepeatSpriteBoundary>();
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		sprite.bounds = new Bounds(Vector3.zero, new Vector3(4, 2, 0));
		sprite.sortingOrder = 3;
		sprite.sprite = new Sprite();
		repeat.x = 2;
		repeat.y = 1;
		go.SetActive(true);
		// On enable the source renderer is hidden, and every child renderer it creates is listed
		// in wallrenderers with the same sprite, sorting order and parent.
		Assert.False(sprite.enabled);
		Assert.Equal(go.transform.childCount, textures.wallrenderers.Count);
		Assert.All(textures.wallrenderers, r => Assert.True(r.sortingOrder == 3 && r.sprite == sprite.sprite && r.transform.parent == go.transform));
		var tiles = textures.wallrenderers.Select(r => (r.transform.position.x, r.transform.position.y)).Distinct().OrderBy(p => p);
		// x 2 and y 1 give 2·2+1 = 5 columns and 2·1+1 = 3 rows around (10, 5), spaced 2 and 1
		// apart; Distinct drops tiles that share a position.
		Assert.Equal(from x in new float[] { 6, 8, 10, 12, 14 } from y in new float[] { 4, 5, 6 } select (x, y), tiles);
	}

	[Fact]
	public void DiceGiveTheFaceUpAndRollByShowingAndSpinning()
	{
		GameObject go = Off("die");
		DiceRoll die = go.AddComponent<DiceRoll>();
		die.body = go.AddComponent<Rigidbody>();
		Func<float, float, int> face = (x, z) => { go.transform.localRotation = Quaternion.Euler(x, 0, z); return die.face; };
		// Each rotation is set before face is read, and a 30 degree tilt gives 0.
		Assert.Equal(new[] { 5, 2, 1, 6, 4, 3, 0 }, new[] { face(0, 0), face(180, 0), face(-90, 0), face(90, 0), face(0, 90), face(0, -90), face(30, 0) });
		Assert.True(die.isDone);
		die.roll(new Vector3(1, 2, 3));
		Assert.True(go.activeSelf);
		Assert.Equal(new Vector3(1, 2, 3), go.transform.position);
		Assert.False(die.isDone);
	}

	[Fact]
	public void DialogWindowTypesEachDialogWaitsForATouchAndFadesOut()
	{
		GameObject go = Off("DialogWindow");
		DialogWindow win = go.AddComponent<DialogWindow>();
		Scene.Fill(win);
		win.window.SetActive(false);
		win.speakerStartPos = new Vector3(-300, 0, 0);
		go.SetActive(true);
		int shown = 0, closed = 0;
		DialogWindow.AddListener(ok => closed++);
		// The first dialog carries a colour tag and a shown callback, while the second has
		// neither; the listener counts closings.
		DialogWindow.Add(new Dialog { content = "Hi[FF0000]!", callback = ok => shown++ });
		DialogWindow.Add(new Dialog { content = "Bye now" });

		// the labels frame by frame until the arrow or stop mark shows
		Func<List<string>> type = () =>
		{
			var labels = new List<string>();
			// The loop is capped at 200 frames, so it ends even if neither mark appears.
			for (int i = 0; i < 200 && !win.dialogArrow.activeSelf && !win.dialogStop.activeSelf; i++)
			{
				Scene.Frames(1);
				labels.Add(win.dialogLabel.text);
			}
			return labels;
		};
		Action touch = () => Engine.SetTouches(new Touch(TouchPhase.Began, new Vector2(0, 0)));
		Action release = () =>
		{
			Engine.SetTouches();
			Scene.Frames(1);
		};
		var first = type();
		// Typing adds one character at a time, but the colour tag appears whole after "Hi" has
		// held for three frames. The speaker has slid in to zero and the shown callback has run
		// once.
		Assert.Equal(new[] { "", "H", "Hi", "Hi[FF0000]", "Hi[FF0000]!" }, first.Distinct());
		Assert.Equal(3, first.Count(l => l == "Hi"));
		Assert.Equal(Vector3.zero, win.speakerSprite.localPosition);
		Assert.Equal(1, shown);
		Scene.Frames(10);
		Assert.True(win.dialogArrow.activeSelf);

		touch();
		// A touch held five frames and then released ends the waiting dialog and starts the next
		// one, already typed to "By".
		Scene.Frames(5);
		release();
		Assert.False(win.dialogArrow.activeSelf);
		Assert.Equal("By", win.dialogLabel.text);
		touch();
		var second = type();
		release();
		Assert.Equal("Bye now", second.Last());
		Assert.InRange(second.Count, 4, 8);
		Assert.True(win.dialogStop.activeSelf && !win.dialogArrow.activeSelf);

		touch();
		Scene.Frames(5);
		// Five frames after the final touch the window is mid-fade. After 25 more it is off and
		// transparent, the speaker is back at its start, and each callback has run once.
		Assert.InRange(win.windowSprite.alpha, 0.01f, 0.99f);
		Scene.Frames(25);
		Assert.False(win.window.activeSelf);
		Assert.Equal(0, win.windowSprite.alpha);
		Assert.Equal(win.speakerStartPos, win.speakerSprite.localPosition);
		Assert.Equal(2, closed + shown);

		// A new dialog reopens the window at full alpha.
		DialogWindow.Add(new Dialog { content = "Again" });
		Assert.True(win.window.activeSelf);
		Assert.Equal(1, win.windowSprite.alpha);
	}
}
