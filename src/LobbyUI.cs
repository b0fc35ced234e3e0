/*
 * Drives the lobby screen: two scroll views pick a game mode and a board type. Each frame, the
 * mode view's horizontal clip offset decides the color theme, the crossfaded background, the
 * labels and which saved best records are shown. Mode buttons set GameStates.m_Mode and ask
 * GameControl to load a board whose type index comes from the type view's offset. They then start
 * WaitTimeLobby, which starts the game or opens the select panel and deactivates the lobby. Two
 * locked modes first go through a confirmation window, an affordability check and a server buy
 * call before their lock is cleared.
 */
using UnityEngine;
using System.Collections;

public class LobbyUI : MonoBehaviour {
	/// <summary>
	/// The clipOffset.x of this panel selects the mode band in Update: below 300, 300 to 900, 900
	/// to 1500, and 1500 upward.
	/// </summary>
	public UIPanel		m_ModeScrollView;
	/// <summary>
	/// Its clipOffset.x divided by 280 and truncated gives the board type index, which is used both
	/// for the shown records and for LoadGame.
	/// </summary>
	public UIPanel		m_TypeScrollView;
	public UISprite		m_SettingBtn;
	public UISprite		m_ShopBtn;
	public UISprite		m_GBtn;
	public UISprite		m_LBtn;
	public UISprite		m_SBtn;
	public UISprite		m_RBtn;
	/// <summary>
	/// Board-size entries that OnEnable reveals once PlayCount reaches 25, 30 and 40 respectively.
	/// </summary>
	public GameObject   m_5x5;
	public GameObject   m_6x6;
	public GameObject   m_8x8;
	
	public UILabel   m_ScoreTitle;
	public UILabel   m_BestScoreTxt;
	
	public UILabel   m_LevelTitle;
	public UILabel   m_BestLevelTxt;
	
	public UISprite   m_ScoreTitleUI;
	public UISprite   m_ScoreFormUI;
	
	public UISprite   m_LevelTitleUI;
	public UISprite   m_LevelFormUI;
	
	/// <summary>
	/// This array and m_ArrawUI are retinted every frame with the current band's accent colors.
	/// </summary>
	public UISprite[] m_XxXBtnUI;
	
	public UISprite[] m_ArrawUI;
	
	/// <summary>
	/// Three background layers crossfaded by the mode offset; Update indexes 0 to 2 directly, so
	/// the array needs at least three entries.
	/// </summary>
	public UISprite[] m_BG;
	
	public GameObject	m_ModeLArraw;
	public GameObject	m_ModeRArraw;
	
	public GameObject	m_TypeLArraw;
	public GameObject	m_TypeRArraw;
	
	public GameControl	m_GameControl;
	public SettingUI	m_MenuUI;
	public SelectPanel	m_SelectUI;
	public UISprite		m_BotBG;
	
	public UISprite		m_LokkiTexture;
	/// <summary>
	/// Lock overlays, shown while the matching UnlockBoot flag is false and hidden after a
	/// successful purchase.
	/// </summary>
	public GameObject	m_LokkiLockObj;
	
	public UISprite		m_SheepTexture;
	public UISprite		m_SheepTextureBG;
	public GameObject	m_SheepLockObj;
	
	/// <summary>
	/// Mode buttons get click handlers, while the settings and shop buttons get press handlers,
	/// because those swap their sprite on press and act on release.
	/// </summary>
	void Start() {
		UIEventListener.Get(m_GBtn.gameObject).onClick = OnGMode;
		UIEventListener.Get(m_LBtn.gameObject).onClick = OnLMode;
		UIEventListener.Get(m_SBtn.gameObject).onClick = OnSMode;
		UIEventListener.Get(m_RBtn.gameObject).onClick = OnRMode;
		UIEventListener.Get(m_SettingBtn.gameObject).onPress = OnSetUI;
		UIEventListener.Get(m_ShopBtn.gameObject).onPress = OnShopUI;
		
		UIEventListener.Get(m_ModeLArraw).onClick = OnMSVLeft;
		UIEventListener.Get(m_ModeRArraw).onClick = OnMSVReft;
		
		UIEventListener.Get(m_TypeLArraw).onClick = OnTSVLeft;
		UIEventListener.Get(m_TypeRArraw).onClick = OnTSVReft;
	}
	
	/// <summary>
	/// Runs every frame, so any drag or arrow scroll changes the theme and records immediately.
	/// </summary>
	void Update() {
		// Type index example: an offset of 600 gives 600/280 = 2.14, so k = 2 and the 6x6 records
		// are shown. The cast truncates toward zero, so -100 still gives 0, and any k from 3 up
		// falls to the 8x8 records.
		float v = m_TypeScrollView.clipOffset.x/280f;
		int k = (int)v;
		
		// First mode band: offsets below 300, including any negative overscroll.
		if(m_ModeScrollView.clipOffset.x < 300f) {
			m_BotBG.spriteName = "GModePic";
			
			m_ScoreTitle.text = TextLocalization.Language.text("bestscore");
			m_LevelTitle.text = TextLocalization.Language.text("bestlevel");

			NguiUtil.SetColor(m_ScoreFormUI,new Color(150/255f,222/255f,204/255f));
			NguiUtil.SetColor(m_ScoreTitleUI,new Color(25/255f,122/255f,135/255f));
			NguiUtil.SetColor(m_BestScoreTxt,new Color(45/255f,78/255f,82/255f));
			m_BestScoreTxt.effectColor = new Color(45/255f,78/255f,82/255f);

			NguiUtil.SetColor(m_LevelFormUI,new Color(150/255f,222/255f,204/255f));
			NguiUtil.SetColor(m_LevelTitleUI,new Color(25/255f,122/255f,135/255f));
			NguiUtil.SetColor(m_BestLevelTxt,new Color(45/255f,78/255f,82/255f));
			m_BestLevelTxt.effectColor = new Color(45/255f,78/255f,82/255f);
			
			for(int i=0;i<m_XxXBtnUI.Length;i++) {
				NguiUtil.SetColor(m_XxXBtnUI,new Color(59/255f,145/255f,144/255f));
			}
			
			for(int i=0;i<m_ArrawUI.Length;i++) {
				NguiUtil.SetColor(m_ArrawUI,new Color32(25,122,135,255));
			}
			
			// Layer 0 fades out as layer 1 fades in; at offset 150, layer 0 has alpha 1 - 150/600
			// = 0.75 and layer 1 has 0.25.
			NguiUtil.SetColor(m_BG[0],new Color(1f,1f,1f,1f-(m_ModeScrollView.clipOffset.x/600)));
			// In each sub-range the dominant layer gets depth 0 and the others -1, so it draws
			// above them.
			m_BG[0].depth = 0;
			
			NguiUtil.SetColor(m_BG[1],new Color(245/255f,245/255f,245/255f,0+(m_ModeScrollView.clipOffset.x/600)));
			m_BG[1].depth = -1;
			
			NguiUtil.SetColor(m_BG[2],new Color32(255,255,255,0));
			m_BG[2].depth = -1;
			
			// The first three mode bands repeat this same k-to-record mapping; only the rank band
			// uses other fields.
			if(k == 0) {
				m_BestLevelTxt.text  = P7ASave.instance.BestGLevel.ToString();
				m_BestScoreTxt.text  = P7ASave.instance.BestGScore.ToString();
			} else if(k == 1) {
				m_BestLevelTxt.text  = P7ASave.instance.BestGLevel5.ToString();
				m_BestScoreTxt.text  = P7ASave.instance.BestGScore5.ToString();
			} else if(k == 2) {
				m_BestLevelTxt.text  = P7ASave.instance.BestGLevel6.ToString();
				m_BestScoreTxt.text  = P7ASave.instance.BestGScore6.ToString();
			} else {
				m_BestLevelTxt.text  = P7ASave.instance.BestGLevel8.ToString();
				m_BestScoreTxt.text  = P7ASave.instance.BestGScore8.ToString();
			}
			
			// The board type picker stays visible in every board mode band and is hidden only in
			// the rank band.
			m_TypeScrollView.transform.parent.gameObject.SetActive(true);
			
		} else if(m_ModeScrollView.clipOffset.x >= 300f && m_ModeScrollView.clipOffset.x < 900f) {
			m_BotBG.spriteName = "LModePic";
			
			m_ScoreTitle.text = TextLocalization.Language.text("bestscore");
			m_LevelTitle.text = TextLocalization.Language.text("bestlevel");
			
			NguiUtil.SetColor(m_ScoreFormUI,new Color(1,170/255f,204/255f));
			NguiUtil.SetColor(m_ScoreTitleUI,new Color32(249,56,120,255));
			NguiUtil.SetColor(m_BestScoreTxt,new Color(139/255f,21/255f,50/255f));
			m_BestScoreTxt.effectColor = new Color(139/255f,21/255f,50/255f);

			NguiUtil.SetColor(m_LevelFormUI,new Color(1,170/255f,204/255f));
			NguiUtil.SetColor(m_LevelTitleUI,new Color32(249,56,120,255));
			NguiUtil.SetColor(m_BestLevelTxt,new Color(139/255f,21/255f,50/255f));
			m_BestLevelTxt.effectColor = new Color(139/255f,21/255f,50/255f);
			
			for(int i=0;i<m_XxXBtnUI.Length;i++) {
				NguiUtil.SetColor(m_XxXBtnUI,new Color(244/255f,40/255f,94/255f));
			}
			
			for(int i=0;i<m_ArrawUI.Length;i++) {
				NguiUtil.SetColor(m_ArrawUI,new Color32(249,56,120,255));
			}
			
			if(m_ModeScrollView.clipOffset.x >= 300f && m_ModeScrollView.clipOffset.x < 600f) {
				NguiUtil.SetColor(m_BG[0],new Color(1f,1f,1f,1f-(m_ModeScrollView.clipOffset.x/600)));
				m_BG[0].depth = -1;
				NguiUtil.SetColor(m_BG[1],new Color(245/255f,245/255f,245/255f,0+(m_ModeScrollView.clipOffset.x/600)));
				m_BG[1].depth = 0;
				NguiUtil.SetColor(m_BG[2],new Color32(255,255,255,0));
				m_BG[2].depth = -1;
			} else if(m_ModeScrollView.clipOffset.x >= 600f && m_ModeScrollView.clipOffset.x < 900f) {
				NguiUtil.SetColor(m_BG[0],new Color32(255,255,255,0));
				m_BG[0].depth = -1;
				// At offset 750, layer 1 has alpha 1 - 150/600 = 0.75 and layer 2 has 0.25; both
				// reach 0.5 at offset 900.
				NguiUtil.SetColor(m_BG[1],new Color(245/255f,245/255f,245/255f,1f-((m_ModeScrollView.clipOffset.x-600)/600)));
				m_BG[1].depth = 0;
				NguiUtil.SetColor(m_BG[2],new Color(1f,1f,1f,0+((m_ModeScrollView.clipOffset.x-600)/600)));
				m_BG[2].depth = -1;
			}
			
			if(k == 0) {
				m_BestLevelTxt.text  = P7ASave.instance.BestGLevel.ToString();
				m_BestScoreTxt.text  = P7ASave.instance.BestGScore.ToString();
			} else if(k == 1) {
				m_BestLevelTxt.text  = P7ASave.instance.BestGLevel5.ToString();
				m_BestScoreTxt.text  = P7ASave.instance.BestGScore5.ToString();
			} else if(k == 2) {
				m_BestLevelTxt.text  = P7ASave.instance.BestGLevel6.ToString();
				m_BestScoreTxt.text  = P7ASave.instance.BestGScore6.ToString();
			} else {
				m_BestLevelTxt.text  = P7ASave.instance.BestGLevel8.ToString();
				m_BestScoreTxt.text  = P7ASave.instance.BestGScore8.ToString();
			}
			
			m_TypeScrollView.transform.parent.gameObject.SetActive(true);
			
		} else if(m_ModeScrollView.clipOffset.x >= 900f && m_ModeScrollView.clipOffset.x < 1500f) {
			m_BotBG.spriteName = "SModePic";
			
			m_ScoreTitle.text = TextLocalization.Language.text("bestscore");
			m_LevelTitle.text = TextLocalization.Language.text("bestlevel");
			
			NguiUtil.SetColor(m_ScoreFormUI,new Color(1,231/255f,191/255f));
			NguiUtil.SetColor(m_ScoreTitleUI,new Color(155/255f,130/255f,80/255f));
			NguiUtil.SetColor(m_BestScoreTxt,new Color(122/255f,96/255f,52/255f));
			m_BestScoreTxt.effectColor = new Color(122/255f,96/255f,52/255f);

			NguiUtil.SetColor(m_LevelFormUI,new Color(1,231/255f,191/255f));
			NguiUtil.SetColor(m_LevelTitleUI,new Color(155/255f,130/255f,80/255f));
			NguiUtil.SetColor(m_BestLevelTxt,new Color(122/255f,96/255f,52/255f));
			m_BestLevelTxt.effectColor = new Color(122/255f,96/255f,52/255f);
			
			for(int i=0;i<m_XxXBtnUI.Length;i++) {
				NguiUtil.SetColor(m_XxXBtnUI,new Color(121/255f,174/255f,26/255f));
			}
			
			for(int i=0;i<m_ArrawUI.Length;i++) {
				NguiUtil.SetColor(m_ArrawUI,new Color32(155,130,80,255));
			}
			
			if(m_ModeScrollView.clipOffset.x >= 900f && m_ModeScrollView.clipOffset.x < 1200f) {
				NguiUtil.SetColor(m_BG[0],new Color32(255,255,255,0));
				m_BG[0].depth = -1;
				// These are the same formulas as the previous sub-range, so nothing jumps at 900;
				// layer 1 reaches alpha 0 and layer 2 reaches alpha 1 at 1200.
				NguiUtil.SetColor(m_BG[1],new Color(245/255f,245/255f,245/255f,1f-((m_ModeScrollView.clipOffset.x-600)/600)));
				m_BG[1].depth = -1;
				NguiUtil.SetColor(m_BG[2],new Color(1f,1f,1f,0+((m_ModeScrollView.clipOffset.x-600)/600)));
				m_BG[2].depth = 0;
			} else if(m_ModeScrollView.clipOffset.x >= 1200f && m_ModeScrollView.clipOffset.x < 1500f) {
				// From 1200, layer 0 fades back in over layer 2; at 1350 it has alpha 0.25 and
				// layer 2 has 0.75.
				NguiUtil.SetColor(m_BG[0],new Color(1f,1f,1f,0+((m_ModeScrollView.clipOffset.x-1200)/600)));
				m_BG[0].depth = -1;
				NguiUtil.SetColor(m_BG[1],new Color(245/255f,245/255f,245/255f,0));
				m_BG[1].depth = -1;
				NguiUtil.SetColor(m_BG[2],new Color(1f,1f,1f,1f-((m_ModeScrollView.clipOffset.x-1200)/600)));
				m_BG[2].depth = 0;
			}
			
			if(k == 0) {
				m_BestLevelTxt.text  = P7ASave.instance.BestGLevel.ToString();
				m_BestScoreTxt.text  = P7ASave.instance.BestGScore.ToString();
			} else if(k == 1) {
				m_BestLevelTxt.text  = P7ASave.instance.BestGLevel5.ToString();
				m_BestScoreTxt.text  = P7ASave.instance.BestGScore5.ToString();
			} else if(k == 2) {
				m_BestLevelTxt.text  = P7ASave.instance.BestGLevel6.ToString();
				m_BestScoreTxt.text  = P7ASave.instance.BestGScore6.ToString();
			} else {
				m_BestLevelTxt.text  = P7ASave.instance.BestGLevel8.ToString();
				m_BestScoreTxt.text  = P7ASave.instance.BestGScore8.ToString();
			}
			
			m_TypeScrollView.transform.parent.gameObject.SetActive(true);
			
		} else {
			// Rank band: the score slot shows the move record and the level slot shows the best
			// score, with the same colors as the first band.
			m_BotBG.spriteName = "RModePic";
			
			m_ScoreTitle.text = TextLocalization.Language.text("minmove");
			m_LevelTitle.text = TextLocalization.Language.text("bestscore");
			
			NguiUtil.SetColor(m_ScoreFormUI,new Color(150/255f,222/255f,204/255f));
			NguiUtil.SetColor(m_ScoreTitleUI,new Color(25/255f,122/255f,135/255f));
			NguiUtil.SetColor(m_BestScoreTxt,new Color(45/255f,78/255f,82/255f));
			m_BestScoreTxt.effectColor = new Color(45/255f,78/255f,82/255f);

			NguiUtil.SetColor(m_LevelFormUI,new Color(150/255f,222/255f,204/255f));
			NguiUtil.SetColor(m_LevelTitleUI,new Color(25/255f,122/255f,135/255f));
			NguiUtil.SetColor(m_BestLevelTxt,new Color(45/255f,78/255f,82/255f));
			m_BestLevelTxt.effectColor = new Color(45/255f,78/255f,82/255f);
			
			for(int i=0;i<m_XxXBtnUI.Length;i++) {
				NguiUtil.SetColor(m_XxXBtnUI,new Color(59/255f,145/255f,144/255f));
			}
			
			for(int i=0;i<m_ArrawUI.Length;i++) {
				NguiUtil.SetColor(m_ArrawUI,new Color32(25,122,135,255));
			}
			
			// Same formulas as the 1200 to 1500 sub-range, so at 1500 both layers sit at alpha 0.5
			// and the fade carries on past it.
			NguiUtil.SetColor(m_BG[0],new Color(1f,1f,1f,0+((m_ModeScrollView.clipOffset.x-1200)/600)));
			m_BG[0].depth = 0;
			
			NguiUtil.SetColor(m_BG[1],new Color(245/255f,245/255f,245/255f,0));
			m_BG[1].depth = -1;
			
			NguiUtil.SetColor(m_BG[2],new Color(1f,1f,1f,1f-((m_ModeScrollView.clipOffset.x-1200)/600)));
			m_BG[2].depth = -1;
			
			// Rank records ignore k and come from BestSScore and MoveCount.
			m_BestLevelTxt.text  = P7ASave.instance.BestSScore.ToString();
			// A MoveCount of 99999 or 0 is shown as ----; otherwise 99999 minus it is shown, so
			// 99950 displays 49.
			m_BestScoreTxt.text  = (long)P7ASave.instance.MoveCount == 99999 || (long)P7ASave.instance.MoveCount == 0 ? "----" : (99999-(long)P7ASave.instance.MoveCount).ToString();
			
			m_TypeScrollView.transform.parent.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Runs on every activation, so lock overlays, preview sprites and board-size entries are
	/// refreshed each time the lobby is shown.
	/// </summary>
	void OnEnable() {
		P7AHUD.instance.UpdateHUD();
		
		m_LokkiLockObj.SetActive(!UnlockBoot.m_LokkiUnLock);
		m_SheepLockObj.SetActive(!UnlockBoot.m_SheepUnLock);

		// The sprite name is the digit 1 or 2 followed by the best level, so level 64 gives 164 or
		// 264; a level of 0 or below falls back to 12 or 22.
		m_LokkiTexture.spriteName = (long)P7ASave.instance.BestLokkiLevel <= 0 ? "12" : "1"+P7ASave.instance.BestLokkiLevel.ToString();
		m_SheepTexture.spriteName = (long)P7ASave.instance.BestSheepLevel <= 0 ? "22" : "2"+P7ASave.instance.BestSheepLevel.ToString() ;
		
		// The color index is round(log2(level) - 1) with the level floored at 2: level 2 gives 0,
		// level 64 gives 5, and level 0 also gives 0. The next line caps it at 15 for m_BoxColor.
		int tNumber = Mathf.RoundToInt(Mathf.Log(Mathf.Max(P7ASave.instance.BestSheepLevel,2),2)-1);
		NguiUtil.SetColor(m_SheepTextureBG,GameControl.instance.m_BoxColor[tNumber > 15 ? 15 : tNumber]);
		
		// Each threshold is checked on its own, so a PlayCount of 30 shows the 5x5 and 6x6 entries
		// but not the 8x8.
		if((int)P7ASave.instance.PlayCount >= 25)
			m_5x5.SetActive(true);
		else 
			m_5x5.SetActive(false);
		
		if((int)P7ASave.instance.PlayCount >= 30)
			m_6x6.SetActive(true);
		else 
			m_6x6.SetActive(false);
		
		if((int)P7ASave.instance.PlayCount >= 40)
			m_8x8.SetActive(true);
		else 
			m_8x8.SetActive(false);
	}
	
	/// <summary>
	/// Right arrow on the type view: ignored past offset 600, otherwise scrolls by 3.5 through
	/// UIScrollView.Scroll.
	/// </summary>
	void OnTSVReft(GameObject go) {
		if(m_TypeScrollView.clipOffset.x > 600) return;
		m_TypeScrollView.GetComponent<UIScrollView>().Scroll(3.5f);
	}
	
	/// <summary>
	/// The left arrow is ignored below 200, which stops it pushing the first type further left.
	/// </summary>
	void OnTSVLeft(GameObject go) {
		if(m_TypeScrollView.clipOffset.x < 200) return;
		m_TypeScrollView.GetComponent<UIScrollView>().Scroll(-3.5f);
	}
	
	/// <summary>
	/// The mode arrows follow the same pattern, with limits of 1600 and 300 and a step of 6.7.
	/// </summary>
	void OnMSVReft(GameObject go){
		if(m_ModeScrollView.clipOffset.x > 1600) return;
		m_ModeScrollView.GetComponent<UIScrollView>().Scroll(6.7f);
	}
	
	void OnMSVLeft(GameObject go) {
		if(m_ModeScrollView.clipOffset.x < 300f) return;
		m_ModeScrollView.GetComponent<UIScrollView>().Scroll(-6.7f);
	}
	
	/// <summary>
	/// Press down shows the pressed sprite and plays a click; the release calls
	/// AdsController.BilOsanaShowADS(false, false) and restores the sprite.
	/// </summary>
	void OnShopUI(GameObject go,bool state) {
		if(state) {
			m_ShopBtn.spriteName = "CircleBtnS";
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		} else {
			ZallaDexAds.AdsController.BilOsanaShowADS(false, false);
			
			m_ShopBtn.spriteName = "CircleBtn";
		}
	}
	
	/// <summary>
	/// Acts on release: opens the settings UI and records GameStates.m_Menu as Open.
	/// </summary>
	void OnSetUI(GameObject go,bool state) {
		if(state) {
			m_SettingBtn.spriteName = "CircleBtnS";
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		} else {
			m_SettingBtn.spriteName = "CircleBtn";
			
			m_MenuUI.OpenUI();
			GameStates.m_Menu = GameStates.MenuState.Open;
		}
	}
	
	/// <summary>
	/// All three board modes set GameMode.General and differ only in the texture state passed to
	/// LoadGame. The type index uses the same offset/280 truncation as k in Update.
	/// </summary>
	void OnGMode(GameObject go) {
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Get");
		Loading.Show(true);
		GameStates.m_Mode = GameStates.GameMode.General;
		
		ZallaDexAds.AdsController.BilOsanaShowADS(false, false);
		
		int tType = (int)(m_TypeScrollView.clipOffset.x/280f);
		m_GameControl.LoadGame(tType,(int)GameControl.TextureState.MainCatBlue);
		
		// Leaves the loading overlay up for half a second before WaitTimeLobby starts the game and
		// deactivates the lobby.
		StartCoroutine(WaitTimeLobby(0.5f));
	}
	
	void OnLMode(GameObject go) {
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Get");
		
		// While the mode is locked nothing loads. A confirmation window shows the gem cost in
		// place of the [gem] placeholder, and CheckUnLockLokki receives the answer.
		if(!UnlockBoot.m_LokkiUnLock) {
			ConfirmationWindow.Create(TextLocalization.Language.text("unlockB").Replace("[gem]", UnlockBoot.m_LokkiUnLockGem.ToString()),CheckUnLockLokki);
			return;
		}
		Loading.Show(true);
		GameStates.m_Mode = GameStates.GameMode.General;
		
		ZallaDexAds.AdsController.BilOsanaShowADS(false, false);
		int tType = (int)(m_TypeScrollView.clipOffset.x/280f);
		m_GameControl.LoadGame(tType,(int)GameControl.TextureState.Lokki);
		
		StartCoroutine(WaitTimeLobby(0.5f));
	}
	
	/// <summary>
	/// Confirmed: shows the loading overlay, then sends the server buy request for item SP001. If
	/// the gem balance can't cover the cost, it hides the overlay and shows the unlockfail notice
	/// instead. Declined: only hides the overlay.
	/// </summary>
	void CheckUnLockLokki(bool value){
		if(value) {
			Loading.Show(false);
			if(P7ASave.canAfford(new ItemCost(InGameCurrency.gem,UnlockBoot.m_LokkiUnLockGem))) {
				ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.buy,"SP001",1),BuyLokki);
			} else {
				Loading.Hide();
				TextEffect.Notice(TextLocalization.Language.text("unlockfail"));
			}
		} else {
			Loading.Hide();
		}
	}
	
	/// <summary>
	/// Server callback: the overlay is hidden in every case. Only a null err deducts the gems
	/// locally, sets the unlock flag and removes the lock overlay, so a failed request leaves the
	/// mode locked with no message.
	/// </summary>
	void BuyLokki(string err, string message){
		Loading.Hide();
		if(err == null) {
			P7ASave.pay(new ItemCost(InGameCurrency.gem,UnlockBoot.m_LokkiUnLockGem));
			UnlockBoot.m_LokkiUnLock = true;
			
			m_LokkiLockObj.SetActive(false);
		}
	}
	
	/// <summary>
	/// Same flow as OnLMode, using the sheep unlock flag, its gem cost and CheckUnLockSheep.
	/// </summary>
	void OnSMode(GameObject go) {
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Get");
		
		if(!UnlockBoot.m_SheepUnLock) {
			ConfirmationWindow.Create(TextLocalization.Language.text("unlockB").Replace("[gem]", UnlockBoot.m_SheepUnLockGem.ToString()),CheckUnLockSheep);
			return;
		};
		Loading.Show(true);
		GameStates.m_Mode = GameStates.GameMode.General;
		
		ZallaDexAds.AdsController.BilOsanaShowADS(false, false);
		int tType = (int)(m_TypeScrollView.clipOffset.x/280f);
		m_GameControl.LoadGame(tType,(int)GameControl.TextureState.Sheep);
		
		StartCoroutine(WaitTimeLobby(0.5f));
	}
	
	/// <summary>
	/// Mirrors CheckUnLockLokki with item SP002 and BuySheep.
	/// </summary>
	void CheckUnLockSheep(bool value){
		if(value) {
			Loading.Show(false);
			if(P7ASave.canAfford(new ItemCost(InGameCurrency.gem,UnlockBoot.m_SheepUnLockGem))) {
				ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.buy,"SP002",1),BuySheep);
			} else {
				Loading.Hide();
				TextEffect.Notice(TextLocalization.Language.text("unlockfail"));
			}
		} else {
			Loading.Hide();
		}
	}
	
	/// <summary>
	/// Mirrors BuyLokki for the sheep unlock.
	/// </summary>
	void BuySheep(string err, string message){
		Loading.Hide();
		if(err == null) {
			P7ASave.pay(new ItemCost(InGameCurrency.gem,UnlockBoot.m_SheepUnLockGem));
			UnlockBoot.m_SheepUnLock = true;
			
			m_SheepLockObj.SetActive(false);
		}
	}
	
	/// <summary>
	/// Rank mode loads no board here; after 0.2 seconds, WaitTimeLobby opens the select panel
	/// instead.
	/// </summary>
	void OnRMode(GameObject go) {
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Get");
		
		Loading.Show(false);
		GameStates.m_Mode = GameStates.GameMode.RankTime;
		StartCoroutine(WaitTimeLobby(0.2f));
	}
	
	/// <summary>
	/// Shared by all mode buttons. After the delay it branches on GameStates.m_Mode, so the mode
	/// must be set before the coroutine starts; modes other than General and RankTime only reach
	/// the deactivation and the overlay hide.
	/// </summary>
	IEnumerator WaitTimeLobby(float v) {
		yield return new WaitForSeconds(v);
		switch(GameStates.m_Mode) {
		case GameStates.GameMode.General:
			GameControl.instance.StartGame();
			break;
		case GameStates.GameMode.RankTime:
			m_SelectUI.Open();
			break;
		}
		
		// Deactivating the lobby stops its Update loop until it is shown again, when OnEnable
		// refreshes it.
		this.gameObject.SetActive(false);
		Loading.Hide();
	}
}
