/*
 * Runs a sliding-tile merge board on a square grid. A pool of 70 boxes is built once; LoadGame
 * sets board size, texture and mode; StartGame, or OldStartGame for a saved game, fills the board.
 * Update turns single-finger swipes into KeyMove coroutines that slide, merge, animate and then
 * spawn a new tile. Before each successful move the layout is pushed into a 15-slot history, used
 * by the paid undo and the continue option, and CheckTxt then updates the highest tile, time
 * bonuses, unlock flags, records and the saved game. A countdown or a blocked board leads through
 * CheckOverGame to a one-time paid continue and then OverGame; m_State gates input throughout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using SimpleJSON;
using GameSecurity;
using ZallaDexAds;

/// <summary>
/// Game-board controller. Init must run once before LoadGame, and StartGame must have allocated
/// m_Box and the history arrays before any move, undo or eliminate handler runs. m_State is the
/// shared lock that keeps touch input, move coroutines and async server callbacks from overlapping.
/// </summary>
public class GameControl : MBehaviour {

    #region 變數宣告

    /// <summary>
    /// Assigned in Init rather than Awake, so it stays null until Init has been called.
    /// </summary>
    public static GameControl instance;
    // 遊戲狀態
    public GameState m_State;

    /// <summary>
    /// Number of tiles StartGame spawns on a fresh board; the first of them is always a 2 because
    /// the board is empty when it is created.
    /// </summary>
    public int m_InitCreateBoxCount = 2;
    // 盤面尺寸,右推, 0:FourxFour, 1:FivexFive, 2:SixxSix, 3:EightxEight
    public int m_Size;
    // 動畫速度數值
    public float m_AnimationSpeed = 9f;
    // 方塊數值顏色區,右推~
    public Color[] m_BoxColor, m_BoxValueColor;
    // 盤面畫面
    public UISprite[] m_BoxWindows;
    // 放置方塊的transform
    public Transform m_BoxParent;
    // spriteBG
    public UISprite m_BG;
    // UI控制
    public UIControl m_UIControl;
    // 解鎖控制
    public UnlockBoot m_UnLockControl;
    // Ads物件
    public AdsObj m_AdsObj;
    // 特效物件
    public FX[] m_Effect;
    // 取消吃掉方塊按鈕
    public GameObject m_EliminateCloseBtn;

    // 場上Box的方塊盤面
    private Box[,] m_Box;
    // 產生 70 顆方塊
    private Box[] m_BoxInit;
    // 紀錄場上資訊
    private long[,,] m_RecordBox = null;
    // 紀錄場上移動前的資訊
    private long[,] m_MoveBox = null;
    // 紀錄場上分數資訊
    private long[] m_RecordScore = null;
    // 紀錄場上移動後分數資訊
    private long m_MoveScore = 0;
    // 紀錄場上的游標
    private safeInt m_RecordCount;
    // 遊戲分數
    private safeLong m_NowScore = 0;
    // 遊戲關卡
    private safeLong m_NowLevel = 0;
    /// <summary>
    /// Incremented only in RankMove mode after a move that changed the board, and decremented when
    /// a step is undone.
    /// </summary>
    private safeLong m_MoveCount = 0;
    // 遊戲時間
    private safeFloat m_GameTime = 0f;
    private safeLong m_RemoveBox = 0;
    // 時間加成已計算到的級別
    private safeLong m_TimeLimitLevel = 0;
    // 採用的素材
    public safeInt m_PlayTexture = 0;
    // 按鈕價格
    private safeInt m_CostGem;
    /// <summary>
    /// Gem price of removing one box.
    /// </summary>
    public safeInt m_CostGem2;
    // 記錄按下的起點與結束點
    private Vector3 _st;
    private Vector3 _et;
    /// <summary>
    /// Set once a swipe has fired, so one touch yields at most one move until a new touch begins or
    /// the touch ends.
    /// </summary>
    private bool m_isTouch = false;
    /// <summary>
    /// Guards LoadGame's cleanup, which reads the pool created by Init.
    /// </summary>
    private bool m_isInit = false;
    // 是否已經繼續遊戲過了
    private bool m_isNotOverGame = false;
    // 這局是否破了紀錄
    private bool m_isNewBest = false;
    // 結束是否是時間軸到了
    private bool m_isTimeOver = false;
    // 時間倒數運作中
    private bool m_isTimeCountdown = false;
    // 解鎖的level
    private int[] m_locklevel = new int[5] { 512, 1024, 2048, 4096, 8192 };

    /// <summary>
    /// Evaluated with the remaining time divided by 10 to set the warning overlay's alpha during
    /// the last ten seconds.
    /// </summary>
    public AnimationCurve m_WarnCurve;

    //time
    int m_DSTime;


    // 接收使用者資訊變數
    JSONClass result;
    #endregion

    #region 系統產生的事件

    #region static method

    // 做移動判斷式
    void Update() {
        // Touch input is ignored unless the board is idle, no menu is open and a mode is chosen.
        if(m_State != GameState.StopMove || GameStates.m_Menu == GameStates.MenuState.Open || GameStates.m_Mode == GameStates.GameMode.No)
            return;
        TouchMove();
    }

    #endregion

    #region 方法實作

    // 顯示隱藏盤面方塊
    void CloseBox(bool _v) {
        for(int x = 0; x < m_Box.GetLength(0); x++) {
            for(int y = 0; y < m_Box.GetLength(1); y++) {
                if(m_Box[x, y] != null) {
                    m_Box[x, y].SetActive(_v);
                }
            }
        }
    }


    #endregion

    #endregion

    #region 自定義事件
    #endregion

    #region public method
    // 遊戲初始化方塊
    public void Init() {
        // The pool must exist before LoadGame or StartGame run, so InitBox comes first and
        // m_isInit is set last.
        instance = this;
        InitBox();
        InitOther();
        m_UnLockControl.Init();
        m_isInit = true;
    }

    public void InitBox() {
        m_State = GameState.Create;
        // Boxes are created once and never destroyed here; later code only reassigns and
        // re-creates them.
        m_BoxInit = new Box[70];
        for(int i = 0; i < m_BoxInit.Length; i++) {
            // 產生方塊
            m_BoxInit[i] = Instantiate(Resources.Load<Box>("Box"), m_BoxParent.transform);
            // Parks each new box below the board until it is placed in a cell.
            m_BoxInit[i].transform.position = new Vector3(0, -1, 0);
        }
    }
    // 初始化實例控制
    public void InitOther() {
        // 遊戲UI開始按鈕
        UIEventListener.Get(m_UIControl.m_StartBtn).onPress = OnStartGame;
        // 回主畫面按鈕
        UIEventListener.Get(m_UIControl.m_ReturnBtn).onPress = OnReturn;
        // 遊戲結束按鈕
        UIEventListener.Get(m_UIControl.m_OverBtn).onPress = OnOverGame;
        // 退一步按鈕
        UIEventListener.Get(m_UIControl.m_BackBoxBtn).onClick = OnBackBox;
        // 消除方塊按鈕
        UIEventListener.Get(m_UIControl.m_EliminateBoxBtn).onClick = OnEliminateBox;
        // 取消消除方塊按鈕
        UIEventListener.Get(m_EliminateCloseBtn).onClick = OnCancelEliminate;
        // 是否繼續遊戲按鈕
        UIEventListener.Get(m_UIControl.m_YesBtn).onClick = OnContinueGame;
        // 結束遊戲按鈕
        UIEventListener.Get(m_UIControl.m_NoBtn).onClick = OnShowOverGame;
    }


    // 讀取遊戲Box的預製,(遊戲尺寸,採用的紋理)
    public void LoadGame(int _Size, int _texture = 0) {

        // Create blocks swipes while the board is being prepared.
        m_State = GameState.Create;
        m_Size = _Size;
        m_PlayTexture = _texture;
        if(_texture == (int)TextureState.Lokki) {
            MasterAudio.ChangePlaylistByName("LokkiBGM");
        } else if(_texture == (int)TextureState.Sheep) {
            MasterAudio.ChangePlaylistByName("SheepBGM");
        }
        // Drops references to the previous board after closing every pooled box; on the very first
        // load m_Box is still null and this is skipped.
        if(m_isInit) {
            if(m_Box != null) {
                for(int i = 0; i < m_BoxInit.Length; i++) {
                    m_BoxInit[i].Close();
                }
                for(int x = 0; x < m_Box.GetLength(0); x++) {

                    for(int y = 0; y < m_Box.GetLength(1); y++) {
                        if(m_Box[x, y] != null) {
                            m_Box[x, y] = null;
                        }
                    }
                }
            }
        }
        // 判斷使用那種背景
        P7ASave.ResetLockLevel();

        m_isTimeCountdown = false;

        if(_texture == (int)TextureState.Lokki) {
            m_BG.spriteName = "lokkiBG";
            m_BG.applyGradient = false;
            NguiUtil.SetColor(m_BG, Color.white);
        } else if(_texture == (int)TextureState.Sheep) {
            m_BG.spriteName = "sheepBG";
            m_BG.applyGradient = false;
            NguiUtil.SetColor(m_BG, Color.white);
        } else {
            m_BG.spriteName = "b11";
            m_BG.applyGradient = true;
            NguiUtil.SetColor(m_BG, new Color(0.95f, 0.95f, 0.87f, 1));
        }

        // 初始化盤面
        for(int i = 0; i < m_BoxWindows.Length; i++) {
            m_BoxWindows[i].SetActive(false);
        }
        m_BoxWindows[m_Size].SetActive(true);

        m_UIControl.m_StartBtn.transform.parent.gameObject.SetActive(false);
        m_UIControl.m_ReturnBtn.SetActive(false);
        m_UIControl.m_OverBtn.transform.parent.gameObject.SetActive(false);
        m_UIControl.m_NowScoreTxt.text = "0";

        // Sets the score labels per mode; only RankTime shows the start button and waits for it,
        // and General reads the best score kept for the chosen size.
        switch(GameStates.m_Mode) {
            case GameStates.GameMode.General:
                m_UIControl.m_GameTimeObj.SetActive(true);
                m_UIControl.m_MaxScoreTitle.text = "BEST SCORE";
                m_UIControl.m_NowScoreTitle.text = "NOW SCORE";
                if(_Size == 0) {
                    m_UIControl.m_MaxScoreTxt.text = P7ASave.instance.BestGScore.ToString();
                } else if(_Size == 1) {
                    m_UIControl.m_MaxScoreTxt.text = P7ASave.instance.BestGScore5.ToString();
                } else if(_Size == 2) {
                    m_UIControl.m_MaxScoreTxt.text = P7ASave.instance.BestGScore6.ToString();
                } else if(_Size == 3) {
                    m_UIControl.m_MaxScoreTxt.text = P7ASave.instance.BestGScore8.ToString();
                }
                break;
            case GameStates.GameMode.Special:
                m_UIControl.m_GameTimeObj.SetActive(true);
                m_UIControl.m_MaxScoreTitle.text = "BEST SCORE";
                m_UIControl.m_NowScoreTitle.text = "NOW SCORE";
                m_UIControl.m_MaxScoreTxt.text = P7ASave.instance.BestSScore.ToString();
                break;
            case GameStates.GameMode.RankTime:
                m_UIControl.m_GameTimeObj.SetActive(true);
                m_UIControl.m_MaxScoreTitle.text = "MAX LEVEL";
                m_UIControl.m_NowScoreTitle.text = "NOW LEVEL";
                // Localization text doubles as configuration: text(key) returning the key itself
                // means no value is set, so a default is used.
                m_UIControl.m_GameTimeTxt.text = TextLocalization.Language.text("tmtime") == "tmtime" ? "0.0" : TextLocalization.Language.text("tmtime");
                m_UIControl.m_StartBtn.transform.parent.gameObject.SetActive(true);
                m_UIControl.m_MaxScoreTxt.text = P7ASave.instance.BestTLevel.ToString();
                break;
            case GameStates.GameMode.RankMove:
                m_UIControl.m_GameTimeObj.SetActive(true);
                m_UIControl.m_MaxScoreTitle.text = "MIN MOVES";
                m_UIControl.m_NowScoreTitle.text = "NOW MOVES";
                // The save keeps moves as 99999 minus the best count, so 0 or 99999 means no
                // record. Example: stored 99799 shows a best of 200 moves.
                m_UIControl.m_MaxScoreTxt.text = P7ASave.instance.MoveCount == 99999 || P7ASave.instance.MoveCount == 0 ? "----" : (99999 - P7ASave.instance.MoveCount).ToString();
                break;
        }

        m_UIControl.OpenUI();
        this.gameObject.SetActive(true);

        m_AdsObj.Open();
    }

    // 顯示隱藏遊戲物件
    public void BackMenu() {
        m_UIControl.CloseUI();
        this.gameObject.SetActive(false);
    }

    #endregion

    #region UIEventListener
    // 按下重置場上方塊
    void OnReturn(GameObject i_go, bool i_press) {
        if(i_press) {
            MasterAudio.PlaySoundAndForget("Click");
            NguiUtil.SetColor(i_go.GetComponent<UISprite>(), new Color(0.7843f, 0.7843f, 0.7843f));
        } else {
            ConfirmationWindow.Create(TextLocalization.Language.text("restartTxt"), CheckReset);
            NguiUtil.SetColor(i_go.GetComponent<UISprite>(), Color.white);
        }
    }
    /// <summary>
    /// When online, the current result is reported before the board is wiped, because GameReset
    /// resets the score and level that BeforReportBattle reads.
    /// </summary>
    void CheckReset(bool value) {
        if(value) {
            if(GameStates.m_Network == GameStates.Network.On) {
                BeforReportBattle();
            }
            GameReset();
        }
    }

    // 按下開始遊戲
    void OnStartGame(GameObject i_go, bool i_press) {
        if(i_press) {
            i_go.GetComponent<UISprite>().spriteName = "a002";
        } else {
            m_UIControl.m_StartBtn.transform.parent.gameObject.SetActive(false);
            i_go.GetComponent<UISprite>().spriteName = "a001";
            StartGame();
        }
    }
    // GameOver按鈕
    void OnOverGame(GameObject i_go, bool i_press) {
        if(i_press) {
            NguiUtil.SetColor(i_go.GetComponent<UISprite>(), new Color(0.7843f, 0.7843f, 0.7843f));
        } else {
            NguiUtil.SetColor(i_go.GetComponent<UISprite>(), Color.white);
            GameReset();
            P7ASave.save();
            i_go.transform.parent.gameObject.SetActive(false);
        }
    }

    // 不繼續遊戲,顯示結束畫面
    void OnShowOverGame(GameObject i_go) {
        m_UIControl.m_ContinueGamePanel.SetActive(false);
        OverGame();
    }

    // 按下繼續遊戲
    void OnContinueGame(GameObject i_go) {
        //////////////////////
        /////   檢查紅寶 /////
        //////////////////////
        int cost1 = Mathf.Max(1, Mathf.FloorToInt((long)m_NowLevel / 10));
        if(P7ASave.canAfford(new ItemCost(InGameCurrency.gem, cost1))) {
            // Only checks locally here; gems are deducted in ContinueGameCheckServer after the
            // server accepts the spend.
            ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.spend, "gem", cost1), ContinueGameCheckServer);
        } else {
            TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
        }
    }
    /// <summary>
    /// Server callback for continuing: on error nothing happens and the offer's timer keeps
    /// running.
    /// </summary>
    void ContinueGameCheckServer(string err, string message) {
        if(err == null) {
            //////////////////////
            /////   消耗紅寶 /////
            //////////////////////
            int cost1 = Mathf.Max(1, Mathf.FloorToInt((long)m_NowLevel / 10));
            // Recomputes the same cost as OnContinueGame and deducts it locally now that the
            // server spend succeeded.
            P7ASave.pay(InGameCurrency.gem, cost1);
            // A board that ended with no moves is rolled back one step to give the player room; a
            // timed-out board is kept as it is.
            if(!m_isTimeOver) {
                // 產生方塊
                for(int i = 0; i < m_BoxInit.Length; i++) {
                    m_BoxInit[i].Close();
                }
                switch(m_Size) {
                    case 0:
                        m_Box = new Box[4, 4];
                        break;
                    case 1:
                        m_Box = new Box[5, 5];
                        break;
                    case 2:
                        m_Box = new Box[6, 6];
                        break;
                    default:
                        m_Box = new Box[8, 8];
                        break;
                }

                // Rebuilds the board from history slot 0. Entries with value 0 are skipped, and
                // entry x reuses pool box x. Build gets the saved value and the saved flag.
                for(int x = 0; x < m_RecordBox.GetLength(1); x++) {
                    if(m_RecordBox[0, x, 0] > 1) {
                        m_Box[m_RecordBox[0, x, 1], m_RecordBox[0, x, 2]] = m_BoxInit[x];
                        m_Box[m_RecordBox[0, x, 1], m_RecordBox[0, x, 2]].Build((int)m_RecordBox[0, x, 0], m_RecordBox[0, x, 3] > 0);
                        m_Box[m_RecordBox[0, x, 1], m_RecordBox[0, x, 2]].m_nowX = (int)m_RecordBox[0, x, 1];
                        m_Box[m_RecordBox[0, x, 1], m_RecordBox[0, x, 2]].m_nowY = (int)m_RecordBox[0, x, 2];
                        m_Box[m_RecordBox[0, x, 1], m_RecordBox[0, x, 2]].transform.localPosition = SetPosition(m_Size, (int)m_RecordBox[0, x, 1], (int)m_RecordBox[0, x, 2]);
                    }
                }
                // Every pooled box is closed and only boxes now referenced by the board are
                // reactivated, so leftovers from the lost layout disappear.
                for(int i = 0; i < m_BoxInit.Length; i++) {
                    m_BoxInit[i].Close();
                }
                for(int x = 0; x < m_Box.GetLength(0); x++) {
                    for(int y = 0; y < m_Box.GetLength(1); y++) {
                        if(m_Box[x, y] != null) {
                            m_Box[x, y].SetActive(true);
                        }
                    }
                }

                // Score returns to the value saved with the restored layout.
                m_NowScore = m_RecordScore[0];
                if(GameStates.m_Mode == GameStates.GameMode.RankMove) {
                    m_MoveCount = m_MoveCount - 1;
                    m_UIControl.m_NowScoreTxt.text = m_MoveCount.ToString();
                } else if(GameStates.m_Mode == GameStates.GameMode.RankTime) {
                    // RankTime shows the highest tile, so it is recomputed from the restored
                    // board.
                    long lv = 0;
                    for(int x = 0; x < m_Box.GetLength(0); x++) {
                        for(int y = 0; y < m_Box.GetLength(1); y++) {
                            if(m_Box[x, y] == null) continue;
                            if(lv < m_Box[x, y].m_Value) {
                                lv = m_Box[x, y].m_Value;
                            }
                        }
                    }
                    m_NowLevel = lv;
                    m_UIControl.m_NowScoreTxt.text = m_NowLevel.ToString();
                } else {
                    m_UIControl.m_NowScoreTxt.text = m_NowScore.ToString();
                }
                // One history slot is consumed by the restore.
                if(m_RecordCount <= 0) {
                    m_RecordCount = 0;
                } else {
                    m_RecordCount = m_RecordCount - 1;
                }

                // Shifts history toward slot 0 so the next older layout becomes the one an undo
                // would restore; slot 14 keeps its old copy.
                for(int x = 0; x < 14; x++) {
                    m_RecordScore[x] = m_RecordScore[x + 1];
                    for(int y = 0; y < m_RecordBox.GetLength(1); y++) {
                        m_RecordBox[x, y, 0] = m_RecordBox[x + 1, y, 0];
                        m_RecordBox[x, y, 1] = m_RecordBox[x + 1, y, 1];
                        m_RecordBox[x, y, 2] = m_RecordBox[x + 1, y, 2];
                        m_RecordBox[x, y, 3] = m_RecordBox[x + 1, y, 3];
                    }
                }
            }

            // Extra time equals the highest tile clamped to 8..512. Example: tile 256 gives 256 s;
            // tile 4 gives 8 s; tile 1024 gives 512 s.
            m_GameTime = Mathf.Min(512f, Mathf.Max(8f, (float)m_NowLevel));
            P7ASave.instance.isPlayGame = true;

            P7ASave.save();

            m_UIControl.m_ContinueGamePanel.SetActive(false);
            m_State = GameState.StopMove;
            // State must be StopMove before the countdown restarts, otherwise its loop would exit
            // at once.
            StartCoroutine(CountdownGameTime());
        }
    }

    // 退回上一步
    void OnBackBox(GameObject i_go) {
        // Undo stays unavailable until the saved play count reaches 5.
        if(P7ASave.instance.PlayCount < 5) {
            return;
        }
        if(GameStates.m_Network == GameStates.Network.Off) {
            ConfirmationWindow.Create(TextLocalization.Language.text("offlineFeatures"), ReLogin);
        } else {
            // Move blocks swipes and the disabled collider blocks repeat taps while the checks and
            // the server round-trips are pending; every failure path restores both.
            m_State = GameState.Move;
            m_UIControl.m_BackBoxBtn.GetComponent<BoxCollider>().enabled = false;
            MasterAudio.PlaySoundAndForget("Click");

            //檢查寶石夠不夠
            if(!P7ASave.canAfford(new ItemCost(InGameCurrency.gem, (int)m_CostGem))) {
                TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
                m_UIControl.m_BackBoxBtn.GetComponent<BoxCollider>().enabled = true;
                m_State = GameState.StopMove;
                return;
            }

            // No saved layout to go back to.
            if(m_RecordCount <= 0) {
                m_State = GameState.StopMove;
                TextEffect.Notice(TextLocalization.Language.text("backBoxErr"));
                m_UIControl.m_BackBoxBtn.GetComponent<BoxCollider>().enabled = true;
                return;
            }
            // Chain: connection check, then CheckOnline asks the server to spend gems, then
            // CheckServer applies the undo.
            ZallaDexLogin.GameServer.Internetconnection(CheckOnline);
        }
    }
    /// <summary>
    /// Connection callback: on failure the button and input are restored; otherwise the gem spend
    /// request goes out.
    /// </summary>
    void CheckOnline(string err, string message) {
        if(err != null) {
            TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
            m_UIControl.m_BackBoxBtn.GetComponent<BoxCollider>().enabled = true;
            m_State = GameState.StopMove;
        } else {
            ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.spend, "gem", (int)m_CostGem), CheckServer);
        }
    }
    /// <summary>
    /// Spend callback: on error the undo is abandoned with no local deduction.
    /// </summary>
    void CheckServer(string err, string message) {
        if(err != null) {
            TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
            m_UIControl.m_BackBoxBtn.GetComponent<BoxCollider>().enabled = true;
            m_State = GameState.StopMove;
        } else {
            // Local deduction mirrors the spend the server already accepted.
            P7ASave.pay(InGameCurrency.gem, (int)m_CostGem);
            for(int i = 0; i < m_BoxInit.Length; i++) {
                m_BoxInit[i].Close();
            }
            switch(m_Size) {
                case 0:
                    m_Box = new Box[4, 4];
                    break;
                case 1:
                    m_Box = new Box[5, 5];
                    break;
                case 2:
                    m_Box = new Box[6, 6];
                    break;
                default:
                    m_Box = new Box[8, 8];
                    break;
            }

            for(int x = 0; x < m_RecordBox.GetLength(1); x++) {
                if(m_RecordBox[0, x, 0] > 1) {
                    m_Box[m_RecordBox[0, x, 1], m_RecordBox[0, x, 2]] = m_BoxInit[x];
                    m_Box[m_RecordBox[0, x, 1], m_RecordBox[0, x, 2]].Build((int)m_RecordBox[0, x, 0], m_RecordBox[0, x, 3] > 0);
                    m_Box[m_RecordBox[0, x, 1], m_RecordBox[0, x, 2]].m_nowX = (int)m_RecordBox[0, x, 1];
                    m_Box[m_RecordBox[0, x, 1], m_RecordBox[0, x, 2]].m_nowY = (int)m_RecordBox[0, x, 2];
                    m_Box[m_RecordBox[0, x, 1], m_RecordBox[0, x, 2]].transform.localPosition = SetPosition(m_Size, (int)m_RecordBox[0, x, 1], (int)m_RecordBox[0, x, 2]);
                }
            }
            for(int i = 0; i < m_BoxInit.Length; i++) {
                m_BoxInit[i].Close();
            }
            for(int x = 0; x < m_Box.GetLength(0); x++) {
                for(int y = 0; y < m_Box.GetLength(1); y++) {
                    if(m_Box[x, y] != null) {
                        m_Box[x, y].SetActive(true);
                    }
                }
            }

            m_NowScore = m_RecordScore[0];
            if(GameStates.m_Mode == GameStates.GameMode.RankMove) {
                m_MoveCount = m_MoveCount - 1;
                m_UIControl.m_NowScoreTxt.text = m_MoveCount.ToString();
            } else if(GameStates.m_Mode == GameStates.GameMode.RankTime) {
                long lv = 0;
                for(int x = 0; x < m_Box.GetLength(0); x++) {
                    for(int y = 0; y < m_Box.GetLength(1); y++) {
                        if(m_Box[x, y] == null) continue;
                        if(lv < m_Box[x, y].m_Value) {
                            lv = m_Box[x, y].m_Value;
                        }
                    }
                }
                m_NowLevel = lv;
                m_UIControl.m_NowScoreTxt.text = m_NowLevel.ToString();
            } else {
                m_UIControl.m_NowScoreTxt.text = m_NowScore.ToString();
            }
            if(m_RecordCount <= 0) {
                m_RecordCount = 0;
            } else {
                m_RecordCount = m_RecordCount - 1;
            }
            // Each undo multiplies its price by the factor from "item01", defaulting to 2.
            // Example: 1, 2, 4, 8 gems for successive undos in one game.
            int costFactor = TextLocalization.Language.text("item01") == "item01" ? 2 : int.Parse(TextLocalization.Language.text("item01"));
            m_CostGem *= costFactor;
            m_UIControl.m_BackBoxTxt.text = m_CostGem.ToString();

            for(int x = 0; x < 14; x++) {
                m_RecordScore[x] = m_RecordScore[x + 1];
                for(int y = 0; y < m_RecordBox.GetLength(1); y++) {
                    m_RecordBox[x, y, 0] = m_RecordBox[x + 1, y, 0];
                    m_RecordBox[x, y, 1] = m_RecordBox[x + 1, y, 1];
                    m_RecordBox[x, y, 2] = m_RecordBox[x + 1, y, 2];
                    m_RecordBox[x, y, 3] = m_RecordBox[x + 1, y, 3];
                }
            }

            m_UIControl.m_BackBoxBtn.GetComponent<BoxCollider>().enabled = true;
            m_State = GameState.StopMove;
        }
    }


    // 消除方塊
    void OnEliminateBox(GameObject i_go) {

        // Box removal stays unavailable until the play count reaches 7.
        if(P7ASave.instance.PlayCount < 7) {
            return;
        }
        if(GameStates.m_Network == GameStates.Network.Off) {
            ConfirmationWindow.Create(TextLocalization.Language.text("offlineFeatures"), ReLogin);
        } else {
            //檢查寶石夠不夠
            if(!P7ASave.canAfford(new ItemCost(InGameCurrency.gem, (int)m_CostGem2))) {
                TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
                return;
            }

            int check = 0;
            for(int x = 0; x < m_Box.GetLength(0); x++) {
                for(int y = 0; y < m_Box.GetLength(1); y++) {
                    if(m_Box[x, y] != null) {
                        check++;
                    }
                }
            }
            // At least two boxes must remain, so removal can never empty the board.
            if(check < 2) {
                MasterAudio.PlaySoundAndForget("ClickFail");
                TextEffect.Notice(TextLocalization.Language.text("EliminateErr"));
                return;
            }

            MasterAudio.PlaySoundAndForget("Click");
            // Switches into a picking state; EliminateBox receives the chosen cell, and
            // OnCancelEliminate backs out.
            m_State = GameState.IsEliminateItem;
            m_UIControl.CloseUI();
            m_EliminateCloseBtn.transform.parent.gameObject.SetActive(true);
        }
    }

    // 取消消除方塊
    void OnCancelEliminate(GameObject i_go) {
        MasterAudio.PlaySoundAndForget("Click");
        m_EliminateCloseBtn.transform.parent.gameObject.SetActive(false);
        m_UIControl.OpenUI();

        //判斷是否是時間賽,如果不是才要開啟廣告
        if(GameStates.m_Mode != GameStates.GameMode.RankTime) {
            m_AdsObj.Open();
        }
        m_State = GameState.StopMove;
    }

    /// <summary>
    /// Finishes a removal: only the board reference for (_x, _y) is dropped and the UI restored;
    /// this method neither charges gems nor changes the box object.
    /// </summary>
    public void EliminateBox(int _x, int _y) {

        m_Box[_x, _y] = null;
        m_EliminateCloseBtn.transform.parent.gameObject.SetActive(false);
        m_UIControl.OpenUI();

        //判斷是否是時間賽,如果不是才要開啟廣告
        if(GameStates.m_Mode != GameStates.GameMode.RankTime) {
            m_AdsObj.Open();
        }
        m_State = GameState.StopMove;
    }

    /// <summary>
    /// Restarts only when the player confirms the offline prompt.
    /// </summary>
    void ReLogin(bool value) {
        if(value) {
            P7ASave.instance.Restart();
        }
    }

    #endregion

    #region method

    // 讀取盤面
    public void StartGame() {

        // Board side length for the chosen size index.
        int i_Size = 0;

        if(m_Size == 0) {
            i_Size = 4;
        } else if(m_Size == 1) {
            i_Size = 5;
        } else if(m_Size == 2) {
            i_Size = 6;
        } else {
            i_Size = 8;
        }

        // Fifteen history slots, each holding every cell with four values, plus a single pre-move
        // snapshot of the same width.
        m_RecordBox = new long[15, i_Size * i_Size, 4];
        m_MoveBox = new long[i_Size * i_Size, 4];
        m_RecordScore = new long[15];

        m_Box = new Box[i_Size, i_Size];
        m_NowScore = 0;
        m_NowLevel = 0;
        m_MoveCount = 0;
        m_TimeLimitLevel = 0;
        // 價格表 左推~ 退一步消耗的寶石 , 消除方塊消耗的寶石
        m_CostGem = TextLocalization.Language.text("item00") == "item00" ? 1 : int.Parse(TextLocalization.Language.text("item00"));
        m_CostGem2 = TextLocalization.Language.text("item10") == "item10" ? 1 : int.Parse(TextLocalization.Language.text("item10"));
        m_RecordCount = 0;

        //////   時間賽設定   //////
        m_GameTime = TextLocalization.Language.text("tmtime") == "tmtime" ? 10f : float.Parse(TextLocalization.Language.text("tmtime"));

        // 防止在按下開始遊戲時又按了移動方塊
        m_isTouch = false;

        m_isNotOverGame = false;
        m_isNewBest = false;

        m_UIControl.m_GameTimeTxt.text = m_GameTime.ToString("#0.0");
        m_UIControl.m_BackBoxTxt.text = m_CostGem.ToString();
        m_UIControl.m_EliminateBoxTxt.text = m_CostGem2.ToString();

        P7ASave.instance.isPlayGame = true;
        P7ASave.instance.isSize = m_Size;
        P7ASave.instance.isMode = GameStates.m_Mode;

        // CheckTxt runs after spawning so the highest tile, records and saved game reflect the new
        // board.
        CreateBox(m_InitCreateBoxCount);
        CheckTxt();
        m_State = GameState.StopMove;
        GameStates.m_Menu = GameStates.MenuState.Close;
        m_UIControl.m_ReturnBtn.SetActive(true);
        // If an earlier countdown loop is still alive it keeps running on the reset time, and this
        // call exits at once through the m_isTimeCountdown guard.
        StartCoroutine(CountdownGameTime());

        AdsController.SyviRixShowADS(false, false, false);
    }

    /// <summary>
    /// Resumes a saved game: score, move count, credited level, remaining time and the continue
    /// flag come from the save, and the board is rebuilt from SaveBoxState instead of spawning
    /// tiles.
    /// </summary>
    public void OldStartGame() {
        int i_Size = 0;

        if(m_Size == 0) {
            i_Size = 4;
        } else if(m_Size == 1) {
            i_Size = 5;
        } else if(m_Size == 2) {
            i_Size = 6;
        } else {
            i_Size = 8;
        }

        m_RecordBox = new long[15, i_Size * i_Size, 4];
        m_MoveBox = new long[i_Size * i_Size, 4];
        m_RecordScore = new long[15];

        m_Box = new Box[i_Size, i_Size];
        m_NowScore = P7ASave.instance.isnowscore;
        m_NowLevel = 0;
        m_MoveCount = P7ASave.instance.isnowmovecount;
        // The credited level is restored, so CheckTxt grants no bonus again for a tile already
        // rewarded.
        m_TimeLimitLevel = P7ASave.instance.isnowlevel;
        // 價格表 左推~ 退一步消耗的寶石 , 消除方塊消耗的寶石
        m_CostGem = TextLocalization.Language.text("item00") == "item00" ? 1 : int.Parse(TextLocalization.Language.text("item00"));
        // Same price keys as StartGame, but a missing "item10" defaults to 50 gems here.
        m_CostGem2 = TextLocalization.Language.text("item10") == "item10" ? 50 : int.Parse(TextLocalization.Language.text("item10"));
        m_RecordCount = 0;

        //////   時間賽設定   //////
        m_GameTime = P7ASave.instance.isnowtimer;

        // 防止在按下開始遊戲時又按了移動方塊
        m_isTouch = false;

        m_isNotOverGame = P7ASave.instance.isnownotovergame;
        m_isNewBest = false;

        m_UIControl.m_GameTimeTxt.text = m_GameTime.ToString("#0.0");
        m_UIControl.m_BackBoxTxt.text = m_CostGem.ToString();
        m_UIControl.m_EliminateBoxTxt.text = m_CostGem2.ToString();

        P7ASave.instance.isPlayGame = true;
        P7ASave.instance.isSize = m_Size;
        P7ASave.instance.isMode = GameStates.m_Mode;

        // Each SaveBoxState row holds value, x, y and a flag; rows with value 0 are empty and
        // skipped.
        for(int i = 0; i < P7ASave.instance.SaveBoxState.GetLength(0); i++) {
            if(P7ASave.instance.SaveBoxState[i, 0] != 0) {
                // Takes the first inactive pooled box for the saved cell.
                for(int j = 0; j < m_BoxInit.Length; j++) {
                    if(!m_BoxInit[j].gameObject.activeInHierarchy) {
                        m_Box[P7ASave.instance.SaveBoxState[i, 1], P7ASave.instance.SaveBoxState[i, 2]] = m_BoxInit[j];
                        break;
                    }
                }
                m_Box[P7ASave.instance.SaveBoxState[i, 1], P7ASave.instance.SaveBoxState[i, 2]].Create((int)P7ASave.instance.SaveBoxState[i, 0], P7ASave.instance.SaveBoxState[i, 3] > 0);
                m_Box[P7ASave.instance.SaveBoxState[i, 1], P7ASave.instance.SaveBoxState[i, 2]].m_nowX = (int)P7ASave.instance.SaveBoxState[i, 1];
                m_Box[P7ASave.instance.SaveBoxState[i, 1], P7ASave.instance.SaveBoxState[i, 2]].m_nowY = (int)P7ASave.instance.SaveBoxState[i, 2];
                m_Box[P7ASave.instance.SaveBoxState[i, 1], P7ASave.instance.SaveBoxState[i, 2]].transform.localPosition = SetPosition(m_Size, (int)P7ASave.instance.SaveBoxState[i, 1], (int)P7ASave.instance.SaveBoxState[i, 2]);
            }
        }

        CheckTxt();
        m_State = GameState.StopMove;
        StartCoroutine(CountdownGameTime());
        GameStates.m_Menu = GameStates.MenuState.Close;
        m_UIControl.m_ReturnBtn.SetActive(true);
    }

    // 重置方塊
    public void GameReset() {
        // Over is set first so the countdown loop and the continue timer stop, and swipes are
        // blocked while the board is cleared.
        m_State = GameState.Over;
        for(int i = 0; i < m_BoxInit.Length; i++) {
            m_BoxInit[i].Close();
        }
        for(int x = 0; x < m_Box.GetLength(0); x++) {
            for(int y = 0; y < m_Box.GetLength(1); y++) {
                if(m_Box[x, y] != null) {
                    m_Box[x, y].Close();
                }
            }
        }
        // RankTime waits for the start button; every other mode restarts immediately.
        if(GameStates.m_Mode != GameStates.GameMode.RankTime) {
            StartGame();
        } else {
            m_UIControl.m_StartBtn.transform.parent.gameObject.SetActive(true);
        }
    }

    // 控制移動方塊
    void TouchMove() {
        // Computed but not used further in this method.
        Vector3 screenSize = new Vector3(Screen.width / 2, Screen.height / 2 - 100);

        // Only single-finger gestures count; multi-touch is ignored.
        if(Input.touchCount == 1) {
            if(Input.GetTouch(0).phase == TouchPhase.Began) {
                m_isTouch = false;
                _st = Input.GetTouch(0).position;
            } else if(Input.GetTouch(0).phase == TouchPhase.Moved && !m_isTouch) {
                _et = Input.GetTouch(0).position;
                // 判斷是左右移動還是上下移動
                if(Mathf.Abs(_st.x - _et.x) > Mathf.Abs(_st.y - _et.y)) {
                    if(_st.x > _et.x && Mathf.Abs(_st.x - _et.x) >= 10f) {
                        m_isTouch = true;
                        StartCoroutine(KeyMove(2));
                    } else if(_st.x < _et.x && Mathf.Abs(_st.x - _et.x) >= 10f) {
                        m_isTouch = true;
                        StartCoroutine(KeyMove(3));
                    }
                } else {
                    // Screen y grows upward, so a finger moving down gives direction 1 (toward the
                    // bottom row) and moving up gives 0.
                    if(_st.y > _et.y && Mathf.Abs(_st.y - _et.y) >= 10f) {
                        m_isTouch = true;
                        StartCoroutine(KeyMove(1));
                    } else if(_st.y < _et.y && Mathf.Abs(_st.y - _et.y) >= 10f) {
                        m_isTouch = true;
                        StartCoroutine(KeyMove(0));
                    }
                }
            }
            // Ending the touch re-arms swiping even if it never fired.
            if(Input.GetTouch(0).phase == TouchPhase.Ended) {
                if(Input.GetTouch(0).phase != TouchPhase.Canceled) {
                    m_isTouch = false;
                }
            }
        }
    }

    // 上下左右移動
    IEnumerator KeyMove(int _direction) {
        // A second swipe during an animation is dropped because the state is already Move.
        if(m_State == GameState.StopMove) {

            m_AnimationSpeed = 9f + (SystemSettings.SettingData.instance.movespeed * 6f);
            m_State = GameState.Move;
            // Holds one column or row of values at a time; its length is the side length, which
            // works for both axes because the board is square.
            long[] _BoxValue = new long[m_Box.GetLength(0)];
            // 動畫速度
            float _speed = 0f;
            bool _isMoveisChange = false;

            // 記錄上一步
            m_MoveScore = m_NowScore;
            m_MoveBox = new long[m_MoveBox.GetLength(0), 4];
            int _idx = 0;
            for(int x = 0; x < m_Box.GetLength(0); x++) {
                for(int y = 0; y < m_Box.GetLength(1); y++) {
                    if(m_Box[x, y] != null) {
                        m_MoveBox[_idx, 0] = m_Box[x, y].m_Value;
                        m_MoveBox[_idx, 1] = m_Box[x, y].m_nowX;
                        m_MoveBox[_idx, 2] = m_Box[x, y].m_nowY;
                        // The fourth field records whether the box's question sprite is active,
                        // fed back to Build's second parameter on restore.
                        m_MoveBox[_idx, 3] = m_Box[x, y].m_QuesSpr.gameObject.activeInHierarchy ? 1 : 0;
                        _idx++;
                    }
                }
            }


            switch(_direction) {
                case 0:
                    // 上
                    // 推方塊
                    for(int x = 0; x < m_Box.GetLength(0); x++) {
                        for(int y = 0; y < m_Box.GetLength(1); y++) {
                            if(m_Box[x, y] == null) {
                                _BoxValue[y] = 0;
                            } else {
                                _BoxValue[y] = m_Box[x, y].m_Value;
                            }
                        }

                        for(int y = 0; y < m_Box.GetLength(1) - 1; y++) {
                            if(_BoxValue[y] <= 0) {
                                for(int i = y + 1; i < _BoxValue.Length; i++) {
                                    if(_BoxValue[i] > 0) {
                                        _BoxValue[y] = _BoxValue[i];
                                        _BoxValue[i] = 0;
                                        m_Box[x, i].m_nowX = x;
                                        m_Box[x, i].m_nowY = y;
                                        m_Box[x, y] = m_Box[x, i];
                                        m_Box[x, i] = null;
                                        _isMoveisChange = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // The lerp factor starts at one step and grows each frame until it passes
                    // 1.05. Example: fixedDeltaTime 0.02 and speed 9 give steps of 0.18, so five
                    // lerp frames before the snap below.
                    _speed = Time.fixedDeltaTime * m_AnimationSpeed;
                    // When nothing moved the animation is skipped entirely.
                    while(_speed <= 1.05f && _isMoveisChange) {
                        for(int x = 0; x < m_Box.GetLength(0); x++) {
                            for(int y = 0; y < m_Box.GetLength(1); y++) {
                                if(m_Box[x, y] != null) {
                                    m_Box[x, y].transform.localPosition = Vector3.Lerp(m_Box[x, y].transform.localPosition, SetPosition(m_Size, m_Box[x, y].m_nowX, m_Box[x, y].m_nowY), _speed);
                                }
                            }
                        }
                        _speed += Time.fixedDeltaTime * m_AnimationSpeed;
                        yield return new WaitForEndOfFrame();
                    }

                    // Snaps every box exactly onto its cell, since lerping with a factor under 1
                    // may stop short.
                    for(int x = 0; x < m_Box.GetLength(0); x++) {
                        for(int y = 0; y < m_Box.GetLength(1); y++) {
                            if(m_Box[x, y] != null) {
                                m_Box[x, y].transform.localPosition = SetPosition(m_Size, m_Box[x, y].m_nowX, m_Box[x, y].m_nowY);
                            }
                        }
                    }

                    // 合併值相等的方塊
                    for(int x = 0; x < m_Box.GetLength(0); x++) {
                        for(int y = 0; y < m_Box.GetLength(1); y++) {
                            if(m_Box[x, y] == null) {
                                _BoxValue[y] = 0;
                            } else {
                                _BoxValue[y] = m_Box[x, y].m_Value;
                            }
                        }

                        // The surviving box takes the doubled value and the absorbed one is sent
                        // to the survivor's position and dropped from the board.
                        for(int i = 0; i < _BoxValue.Length; i++) {
                            if(i < _BoxValue.Length - 1) {
                                if(_BoxValue[i] > 0 && _BoxValue[i] == _BoxValue[i + 1]) {
                                    _BoxValue[i] += _BoxValue[i + 1];
                                    m_NowScore += _BoxValue[i];
                                    m_Box[x, i].Change(_BoxValue[i]);
                                    _BoxValue[i + 1] = 0;
                                    m_Box[x, i + 1].Eat(SetPosition(m_Size, x, i));
                                    m_Box[x, i + 1] = null;
                                    _isMoveisChange = true;
                                }
                            }
                        }

                        // Second compaction closes the gaps left by merges.
                        for(int y = 0; y < m_Box.GetLength(1) - 1; y++) {
                            if(_BoxValue[y] <= 0) {
                                for(int i = y + 1; i < _BoxValue.Length; i++) {
                                    if(_BoxValue[i] > 0) {
                                        _BoxValue[y] = _BoxValue[i];
                                        _BoxValue[i] = 0;
                                        m_Box[x, i].m_nowX = x;
                                        m_Box[x, i].m_nowY = y;
                                        m_Box[x, y] = m_Box[x, i];
                                        m_Box[x, i] = null;
                                        _isMoveisChange = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Second animation pass covers the merge compaction.
                    _speed = Time.fixedDeltaTime * m_AnimationSpeed;
                    while(_speed <= 1.05f && _isMoveisChange) {
                        for(int x = 0; x < m_Box.GetLength(0); x++) {
                            for(int y = 0; y < m_Box.GetLength(1); y++) {
                                if(m_Box[x, y] != null) {
                                    m_Box[x, y].transform.localPosition = Vector3.Lerp(m_Box[x, y].transform.localPosition, SetPosition(m_Size, m_Box[x, y].m_nowX, m_Box[x, y].m_nowY), _speed);
                                }
                            }
                        }
                        _speed += Time.fixedDeltaTime * m_AnimationSpeed;
                        yield return new WaitForEndOfFrame();
                    }

                    for(int x = 0; x < m_Box.GetLength(0); x++) {
                        for(int y = 0; y < m_Box.GetLength(1); y++) {
                            if(m_Box[x, y] != null) {
                                m_Box[x, y].transform.localPosition = SetPosition(m_Size, m_Box[x, y].m_nowX, m_Box[x, y].m_nowY);
                            }
                        }
                    }


                    break;
                case 1:
                    // 下
                    // 推方塊
                    for(int x = 0; x < m_Box.GetLength(0); x++) {
                        for(int y = 0; y < m_Box.GetLength(1); y++) {
                            if(m_Box[x, y] == null) {
                                _BoxValue[y] = 0;
                            } else {
                                _BoxValue[y] = m_Box[x, y].m_Value;
                            }
                        }

                        // Mirror of the upward branch: scanning from the bottom row pulls tiles
                        // downward.
                        for(int y = m_Box.GetLength(1) - 1; y > 0; y--) {
                            if(_BoxValue[y] <= 0) {
                                for(int i = y - 1; i >= 0; i--) {
                                    if(_BoxValue[i] > 0) {
                                        _BoxValue[y] = _BoxValue[i];
                                        _BoxValue[i] = 0;
                                        m_Box[x, i].m_nowX = x;
                                        m_Box[x, i].m_nowY = y;
                                        m_Box[x, y] = m_Box[x, i];
                                        m_Box[x, i] = null;
                                        _isMoveisChange = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    _speed = Time.fixedDeltaTime * m_AnimationSpeed;
                    while(_speed <= 1.05f && _isMoveisChange) {
                        for(int x = 0; x < m_Box.GetLength(0); x++) {
                            for(int y = 0; y < m_Box.GetLength(1); y++) {
                                if(m_Box[x, y] != null) {
                                    m_Box[x, y].transform.localPosition = Vector3.Lerp(m_Box[x, y].transform.localPosition, SetPosition(m_Size, m_Box[x, y].m_nowX, m_Box[x, y].m_nowY), _speed);
                                }
                            }
                        }
                        _speed += Time.fixedDeltaTime * m_AnimationSpeed;
                        yield return new WaitForEndOfFrame();
                    }

                    for(int x = 0; x < m_Box.GetLength(0); x++) {
                        for(int y = 0; y < m_Box.GetLength(1); y++) {
                            if(m_Box[x, y] != null) {
                                m_Box[x, y].transform.localPosition = SetPosition(m_Size, m_Box[x, y].m_nowX, m_Box[x, y].m_nowY);
                            }
                        }
                    }

                    // 合併值相等的方塊
                    for(int x = 0; x < m_Box.GetLength(0); x++) {
                        for(int y = 0; y < m_Box.GetLength(1); y++) {
                            if(m_Box[x, y] == null) {
                                _BoxValue[y] = 0;
                            } else {
                                _BoxValue[y] = m_Box[x, y].m_Value;
                            }
                        }

                        // Scanning from the bottom lets the lower tile of a pair survive, so
                        // merges favour the edge the tiles move toward.
                        for(int i = _BoxValue.Length - 1; i >= 0; i--) {
                            if(i > 0) {
                                if(_BoxValue[i] > 0 && _BoxValue[i] == _BoxValue[i - 1]) {
                                    _BoxValue[i] += _BoxValue[i - 1];
                                    m_NowScore += _BoxValue[i];
                                    m_Box[x, i].Change(_BoxValue[i]);
                                    _BoxValue[i - 1] = 0;
                                    m_Box[x, i - 1].Eat(SetPosition(m_Size, x, i));
                                    m_Box[x, i - 1] = null;
                                    _isMoveisChange = true;
                                }
                            }
                        }

                        for(int y = m_Box.GetLength(1) - 1; y > 0; y--) {
                            if(_BoxValue[y] <= 0) {
                                for(int i = y - 1; i >= 0; i--) {
                                    if(_BoxValue[i] > 0) {
                                        _BoxValue[y] = _BoxValue[i];
                                        _BoxValue[i] = 0;
                                        m_Box[x, i].m_nowX = x;
                                        m_Box[x, i].m_nowY = y;
                                        m_Box[x, y] = m_Box[x, i];
                                        m_Box[x, i] = null;
                                        _isMoveisChange = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    _speed = Time.fixedDeltaTime * m_AnimationSpeed;
                    while(_speed <= 1.05f && _isMoveisChange) {
                        for(int x = 0; x < m_Box.GetLength(0); x++) {
                            for(int y = 0; y < m_Box.GetLength(1); y++) {
                                if(m_Box[x, y] != null) {
                                    m_Box[x, y].transform.localPosition = Vector3.Lerp(m_Box[x, y].transform.localPosition, SetPosition(m_Size, m_Box[x, y].m_nowX, m_Box[x, y].m_nowY), _speed);
                                }
                            }
                        }
                        _speed += Time.fixedDeltaTime * m_AnimationSpeed;
                        yield return new WaitForEndOfFrame();
                    }

                    for(int x = 0; x < m_Box.GetLength(0); x++) {
                        for(int y = 0; y < m_Box.GetLength(1); y++) {
                            if(m_Box[x, y] != null) {
                                m_Box[x, y].transform.localPosition = SetPosition(m_Size, m_Box[x, y].m_nowX, m_Box[x, y].m_nowY);
                            }
                        }
                    }
                    break;
                case 2:
                    // 左
                    // 推方塊
                    for(int x = 0; x < m_Box.GetLength(1); x++) {
                        for(int y = 0; y < m_Box.GetLength(0); y++) {
                            if(m_Box[y, x] == null) {
                                _BoxValue[y] = 0;
                            } else {
                                _BoxValue[y] = m_Box[y, x].m_Value;
                            }
                        }

                        for(int y = 0; y < m_Box.GetLength(0) - 1; y++) {
                            if(_BoxValue[y] <= 0) {
                                for(int i = y + 1; i < _BoxValue.Length; i++) {
                                    if(_BoxValue[i] > 0) {
                                        _BoxValue[y] = _BoxValue[i];
                                        _BoxValue[i] = 0;
                                        // For a box moving left to column y, its target is column
                                        // y in row x.
                                        m_Box[i, x].m_nowX = y;
                                        m_Box[i, x].m_nowY = x;
                                        m_Box[y, x] = m_Box[i, x];
                                        m_Box[i, x] = null;
                                        _isMoveisChange = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    _speed = Time.fixedDeltaTime * m_AnimationSpeed;
                    while(_speed <= 1.05f && _isMoveisChange) {
                        for(int x = 0; x < m_Box.GetLength(0); x++) {
                            for(int y = 0; y < m_Box.GetLength(1); y++) {
                                if(m_Box[y, x] != null) {
                                    m_Box[y, x].transform.localPosition = Vector3.Lerp(m_Box[y, x].transform.localPosition, SetPosition(m_Size, m_Box[y, x].m_nowX, m_Box[y, x].m_nowY), _speed);
                                }
                            }
                        }
                        _speed += Time.fixedDeltaTime * m_AnimationSpeed;
                        yield return new WaitForEndOfFrame();
                    }

                    for(int x = 0; x < m_Box.GetLength(0); x++) {
                        for(int y = 0; y < m_Box.GetLength(1); y++) {
                            if(m_Box[x, y] != null) {
                                m_Box[x, y].transform.localPosition = SetPosition(m_Size, m_Box[x, y].m_nowX, m_Box[x, y].m_nowY);
                            }
                        }
                    }

                    // 合併值相等的方塊
                    for(int x = 0; x < m_Box.GetLength(1); x++) {
                        for(int y = 0; y < m_Box.GetLength(0); y++) {
                            if(m_Box[y, x] == null) {
                                _BoxValue[y] = 0;
                            } else {
                                _BoxValue[y] = m_Box[y, x].m_Value;
                            }
                        }

                        // Merging left, the left tile of an equal pair survives.
                        for(int i = 0; i < _BoxValue.Length; i++) {
                            if(i < _BoxValue.Length - 1) {
                                if(_BoxValue[i] > 0 && _BoxValue[i] == _BoxValue[i + 1]) {
                                    _BoxValue[i] += _BoxValue[i + 1];
                                    m_NowScore += _BoxValue[i];
                                    m_Box[i, x].Change(_BoxValue[i]);
                                    _BoxValue[i + 1] = 0;
                                    m_Box[i + 1, x].Eat(SetPosition(m_Size, i, x));
                                    m_Box[i + 1, x] = null;
                                    _isMoveisChange = true;
                                }
                            }
                        }

                        for(int y = 0; y < m_Box.GetLength(0) - 1; y++) {
                            if(_BoxValue[y] <= 0) {
                                for(int i = y + 1; i < _BoxValue.Length; i++) {
                                    if(_BoxValue[i] > 0) {
                                        _BoxValue[y] = _BoxValue[i];
                                        _BoxValue[i] = 0;
                                        m_Box[i, x].m_nowX = y;
                                        m_Box[i, x].m_nowY = x;
                                        m_Box[y, x] = m_Box[i, x];
                                        m_Box[i, x] = null;
                                        _isMoveisChange = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    _speed = Time.fixedDeltaTime * m_AnimationSpeed;
                    while(_speed <= 1.05f && _isMoveisChange) {
                        for(int x = 0; x < m_Box.GetLength(0); x++) {
                            for(int y = 0; y < m_Box.GetLength(1); y++) {
                                if(m_Box[y, x] != null) {
                                    m_Box[y, x].transform.localPosition = Vector3.Lerp(m_Box[y, x].transform.localPosition, SetPosition(m_Size, m_Box[y, x].m_nowX, m_Box[y, x].m_nowY), _speed);
                                }
                            }
                        }
                        _speed += Time.fixedDeltaTime * m_AnimationSpeed;
                        yield return new WaitForEndOfFrame();
                    }

                    for(int x = 0; x < m_Box.GetLength(0); x++) {
                        for(int y = 0; y < m_Box.GetLength(1); y++) {
                            if(m_Box[x, y] != null) {
                                m_Box[x, y].transform.localPosition = SetPosition(m_Size, m_Box[x, y].m_nowX, m_Box[x, y].m_nowY);
                            }
                        }
                    }
                    break;
                // Any direction other than 0, 1 and 2 is treated as right.
                default:	// 右
                    // 推方塊
                    for(int x = 0; x < m_Box.GetLength(1); x++) {
                        for(int y = 0; y < m_Box.GetLength(0); y++) {
                            if(m_Box[y, x] == null) {
                                _BoxValue[y] = 0;
                            } else {
                                _BoxValue[y] = m_Box[y, x].m_Value;
                            }
                        }

                        for(int y = m_Box.GetLength(0) - 1; y > 0; y--) {
                            if(_BoxValue[y] <= 0) {
                                for(int i = y - 1; i >= 0; i--) {
                                    if(_BoxValue[i] > 0) {
                                        _BoxValue[y] = _BoxValue[i];
                                        _BoxValue[i] = 0;
                                        m_Box[i, x].m_nowX = y;
                                        m_Box[i, x].m_nowY = x;
                                        m_Box[y, x] = m_Box[i, x];
                                        m_Box[i, x] = null;
                                        _isMoveisChange = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    _speed = Time.fixedDeltaTime * m_AnimationSpeed;
                    while(_speed <= 1.05f && _isMoveisChange) {
                        for(int x = 0; x < m_Box.GetLength(0); x++) {
                            for(int y = 0; y < m_Box.GetLength(1); y++) {
                                if(m_Box[y, x] != null) {
                                    m_Box[y, x].transform.localPosition = Vector3.Lerp(m_Box[y, x].transform.localPosition, SetPosition(m_Size, m_Box[y, x].m_nowX, m_Box[y, x].m_nowY), _speed);
                                }
                            }
                        }
                        _speed += Time.fixedDeltaTime * m_AnimationSpeed;
                        yield return new WaitForEndOfFrame();
                    }

                    for(int x = 0; x < m_Box.GetLength(0); x++) {
                        for(int y = 0; y < m_Box.GetLength(1); y++) {
                            if(m_Box[x, y] != null) {
                                m_Box[x, y].transform.localPosition = SetPosition(m_Size, m_Box[x, y].m_nowX, m_Box[x, y].m_nowY);
                            }
                        }
                    }

                    // 合併值相等的方塊
                    for(int x = 0; x < m_Box.GetLength(1); x++) {
                        for(int y = 0; y < m_Box.GetLength(0); y++) {
                            if(m_Box[y, x] == null) {
                                _BoxValue[y] = 0;
                            } else {
                                _BoxValue[y] = m_Box[y, x].m_Value;
                            }
                        }

                        // Merging right, the right tile of an equal pair survives.
                        for(int i = _BoxValue.Length - 1; i >= 0; i--) {
                            if(i > 0) {
                                if(_BoxValue[i] > 0 && _BoxValue[i] == _BoxValue[i - 1]) {
                                    _BoxValue[i] += _BoxValue[i - 1];
                                    m_NowScore += _BoxValue[i];
                                    m_Box[i, x].Change(_BoxValue[i]);
                                    _BoxValue[i - 1] = 0;
                                    m_Box[i - 1, x].Eat(SetPosition(m_Size, i, x));
                                    m_Box[i - 1, x] = null;
                                    _isMoveisChange = true;
                                }
                            }
                        }

                        for(int y = m_Box.GetLength(0) - 1; y > 0; y--) {
                            if(_BoxValue[y] <= 0) {
                                for(int i = y - 1; i >= 0; i--) {
                                    if(_BoxValue[i] > 0) {
                                        _BoxValue[y] = _BoxValue[i];
                                        _BoxValue[i] = 0;
                                        m_Box[i, x].m_nowX = y;
                                        m_Box[i, x].m_nowY = x;
                                        m_Box[y, x] = m_Box[i, x];
                                        m_Box[i, x] = null;
                                        _isMoveisChange = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    _speed = Time.fixedDeltaTime * m_AnimationSpeed;
                    while(_speed <= 1.05f && _isMoveisChange) {
                        for(int x = 0; x < m_Box.GetLength(0); x++) {
                            for(int y = 0; y < m_Box.GetLength(1); y++) {
                                if(m_Box[y, x] != null) {
                                    m_Box[y, x].transform.localPosition = Vector3.Lerp(m_Box[y, x].transform.localPosition, SetPosition(m_Size, m_Box[y, x].m_nowX, m_Box[y, x].m_nowY), _speed);
                                }
                            }
                        }
                        _speed += Time.fixedDeltaTime * m_AnimationSpeed;
                        yield return new WaitForEndOfFrame();
                    }

                    for(int x = 0; x < m_Box.GetLength(0); x++) {
                        for(int y = 0; y < m_Box.GetLength(1); y++) {
                            if(m_Box[x, y] != null) {
                                m_Box[x, y].transform.localPosition = SetPosition(m_Size, m_Box[x, y].m_nowX, m_Box[x, y].m_nowY);
                            }
                        }
                    }
                    break;
            }

            // A changed board always has a free cell, since a slide needs an empty cell and a
            // merge frees one, so CreateBox(1) has room.
            if(_isMoveisChange) {
                CreateBox(1);
                if(GameStates.m_Mode == GameStates.GameMode.RankMove) {
                    m_MoveCount = m_MoveCount + 1;
                }
                // The history is pushed only after a real move, so a blocked swipe costs no undo
                // slot.
                RecordBox();
            } else {
                // A swipe that changed nothing triggers the check for a blocked board.
                CheckOverGame();
            }

            //是否遊戲結束了,如果沒結束table才需要設成StopMove
            if(m_State != GameState.Over)
                m_State = GameState.StopMove;


            CheckTxt();
        }
    }

    // 互動結束
    void CheckOverGame() {
        long[] _BoxValue = new long[m_Box.GetLength(0)];
        bool canMove_x = false;
        bool canMove_y = false;
        // 左右判斷式
        for(int x = 0; x < m_Box.GetLength(0); x++) {
            for(int y = 0; y < m_Box.GetLength(1); y++) {
                if(m_Box[x, y] == null) {
                    _BoxValue[y] = 0;
                } else {
                    _BoxValue[y] = m_Box[x, y].m_Value;
                }
            }

            // 判斷是否尚有空的位置
            for(int y = 0; y < m_Box.GetLength(1) - 1; y++) {
                if(_BoxValue[y] <= 0) {
                    for(int i = y + 1; i < _BoxValue.Length; i++) {
                        if(_BoxValue[i] > 0) {
                            canMove_x = true;
                            break;
                        }
                    }
                }
            }
            // 判斷是否尚有位置可推動合成
            for(int i = 0; i < _BoxValue.Length; i++) {
                if(i < _BoxValue.Length - 1) {
                    if(_BoxValue[i] > 0 && _BoxValue[i] == _BoxValue[i + 1]) {
                        canMove_x = true;
                        break;
                    }
                }
            }
            // 判斷是否尚有空的位置
            for(int y = m_Box.GetLength(1) - 1; y > 0; y--) {
                if(_BoxValue[y] <= 0) {
                    for(int i = y - 1; i >= 0; i--) {
                        if(_BoxValue[i] > 0) {
                            canMove_x = true;
                            break;
                        }
                    }
                }
            }
            // 判斷是否尚有位置可推動合成
            for(int i = _BoxValue.Length - 1; i >= 0; i--) {
                if(i > 0) {
                    if(_BoxValue[i] > 0 && _BoxValue[i] == _BoxValue[i - 1]) {
                        canMove_x = true;
                        break;
                    }
                }
            }

            for(int y = 0; y < m_Box.GetLength(0); y++) {
                if(m_Box[y, x] == null) {
                    _BoxValue[y] = 0;
                } else {
                    _BoxValue[y] = m_Box[y, x].m_Value;
                }
            }

            // 判斷是否尚有空的位置
            for(int y = 0; y < m_Box.GetLength(0) - 1; y++) {
                if(_BoxValue[y] <= 0) {
                    for(int i = y + 1; i < _BoxValue.Length; i++) {
                        if(_BoxValue[i] > 0) {
                            canMove_y = true;
                            break;
                        }
                    }
                }
            }
            // 判斷是否尚有位置可推動合成
            for(int i = 0; i < _BoxValue.Length; i++) {
                if(i < _BoxValue.Length - 1) {
                    if(_BoxValue[i] > 0 && _BoxValue[i] == _BoxValue[i + 1]) {
                        canMove_y = true;
                        break;
                    }
                }
            }
            // 判斷是否尚有空的位置
            for(int y = m_Box.GetLength(0) - 1; y > 0; y--) {
                if(_BoxValue[y] <= 0) {
                    for(int i = y - 1; i >= 0; i--) {
                        if(_BoxValue[i] > 0) {
                            canMove_y = true;
                            break;
                        }
                    }
                }
            }
            // 判斷是否尚有位置可推動合成
            for(int i = _BoxValue.Length - 1; i >= 0; i--) {
                if(i > 0) {
                    if(_BoxValue[i] > 0 && _BoxValue[i] == _BoxValue[i - 1]) {
                        canMove_y = true;
                        break;
                    }
                }
            }
        }

        //結束遊戲或時間到
        if(!canMove_x && !canMove_y || m_State == GameState.Over) {
            m_State = GameState.Over;
            P7ASave.instance.isPlayGame = false;
            P7ASave.save();
            // True here means moves were still possible, so the end came from the timer or a
            // finish rather than a full board.
            m_isTimeOver = canMove_x || canMove_y;

            // The continue offer is made once per game; the next time this branch runs it goes
            // straight to OverGame.
            if (!m_isNotOverGame) {
                m_isNotOverGame = true;

                // Shows the same bonus time ContinueGameCheckServer grants: highest tile clamped
                // to 8..512 seconds.
                m_UIControl.m_ContinueGameTxt.text = TextLocalization.Language.text("continuethegame0").Replace("[addtime]", Mathf.Min(512f, Mathf.Max(8f, (float)m_NowLevel)).ToString());
                // Same cost formula as OnContinueGame. Example: tile 128 shows 12.
                m_UIControl.m_ContinueGameGemValue.text = Mathf.Max(1f, Mathf.Floor((long)m_NowLevel / 10)).ToString();
                m_UIControl.m_ContinueGameTimeTxt.text = "10";
                NguiUtil.SetColor(m_UIControl.m_ContinueGameTimeTxt, new Color(1f, 1f, 0f));
                m_UIControl.m_ContinueGamePanel.SetActive(true);
                // ContinueGameTime closes the offer on its own if the player does not answer.
                StartCoroutine(ContinueGameTime());
            } else {
                OverGame();
            }
        }
    }

    // 結束遊戲
    void OverGame() {

        switch(GameStates.m_Mode) {
            case GameStates.GameMode.General://經典、自訂
                m_UIControl.m_OverScoreTxt.text = TextLocalization.Language.text("score") + ":" + m_NowScore.ToString();
                if(m_Size == 0) {
                    // Best is the larger of stored and current score; m_isNewBest was set earlier
                    // by CheckTxt.
                    P7ASave.instance.BestGScore = P7ASave.instance.BestGScore < m_NowScore ? m_NowScore : P7ASave.instance.BestGScore;
                    m_UIControl.m_OverBestScoreTxt.text = m_isNewBest ? "[FF4747FF]New![-]" + TextLocalization.Language.text("bestscore") + ":" + m_NowScore.ToString() : TextLocalization.Language.text("bestscore") + ":" + P7ASave.instance.BestGScore.ToString();
                } else if(m_Size == 1) {
                    P7ASave.instance.BestGScore5 = P7ASave.instance.BestGScore5 < m_NowScore ? m_NowScore : P7ASave.instance.BestGScore5;
                    m_UIControl.m_OverBestScoreTxt.text = m_isNewBest ? "[FF4747FF]New![-]" + TextLocalization.Language.text("bestscore") + ":" + m_NowScore.ToString() : TextLocalization.Language.text("bestscore") + ":" + P7ASave.instance.BestGScore5.ToString();
                } else if(m_Size == 2) {
                    P7ASave.instance.BestGScore6 = P7ASave.instance.BestGScore6 < m_NowScore ? m_NowScore : P7ASave.instance.BestGScore6;
                    m_UIControl.m_OverBestScoreTxt.text = m_isNewBest ? "[FF4747FF]New![-]" + TextLocalization.Language.text("bestscore") + ":" + m_NowScore.ToString() : TextLocalization.Language.text("bestscore") + ":" + P7ASave.instance.BestGScore6.ToString();
                } else if(m_Size == 3) {
                    P7ASave.instance.BestGScore8 = P7ASave.instance.BestGScore8 < m_NowScore ? m_NowScore : P7ASave.instance.BestGScore8;
                    m_UIControl.m_OverBestScoreTxt.text = m_isNewBest ? "[FF4747FF]New![-]" + TextLocalization.Language.text("bestscore") + ":" + m_NowScore.ToString() : TextLocalization.Language.text("bestscore") + ":" + P7ASave.instance.BestGScore8.ToString();
                }
                break;
            case GameStates.GameMode.Special://超耗記憶體
                m_UIControl.m_OverScoreTxt.text = TextLocalization.Language.text("score") + ":" + m_NowScore.ToString();
                P7ASave.instance.BestSScore = P7ASave.instance.BestSScore < m_NowScore ? m_NowScore : P7ASave.instance.BestSScore;
                m_UIControl.m_OverBestScoreTxt.text = m_isNewBest ? "[FF4747FF]New![-]" + TextLocalization.Language.text("bestscore") + ":" + m_NowScore.ToString() : TextLocalization.Language.text("bestscore") + ":" + P7ASave.instance.BestSScore.ToString();
                break;
            case GameStates.GameMode.RankTime://時間賽
                m_UIControl.m_OverScoreTxt.text = TextLocalization.Language.text("levels") + ":" + m_NowLevel.ToString();
                // Stores the score-based record for this mode; the best-level line shown uses the
                // level record kept by CheckTxt.
                P7ASave.instance.BestTScore = P7ASave.instance.BestTScore < m_NowScore ? m_NowScore : P7ASave.instance.BestTScore;
                m_UIControl.m_OverBestScoreTxt.text = m_isNewBest ? "[FF4747FF]New![-]" + TextLocalization.Language.text("bestlevel") + ":" + m_NowLevel.ToString() : TextLocalization.Language.text("bestlevel") + ":" + P7ASave.instance.BestTLevel.ToString();
                break;
            case GameStates.GameMode.RankMove:
                m_UIControl.m_OverScoreTxt.text = TextLocalization.Language.text("minmove") + ":" + m_MoveCount.ToString();
                // A RankMove run counts only once the 2048 tile is reached; the "New!" line also
                // appears when no previous record existed.
                if(m_NowLevel >= 2048 && (P7ASave.instance.MoveCount == 99999 || m_isNewBest)) {
                    m_UIControl.m_OverBestScoreTxt.text = "[FF4747FF]New![-]" + TextLocalization.Language.text("bestmoves") + ":" + m_MoveCount.ToString();
                } else {
                    m_UIControl.m_OverBestScoreTxt.text = TextLocalization.Language.text("bestmoves") + ":" + (99999 - P7ASave.instance.MoveCount).ToString();
                }
                break;
        }
        P7ASave.instance.isPlayGame = false;
        m_UIControl.m_OverBtn.transform.parent.gameObject.SetActive(true);
        if(GameStates.m_Network == GameStates.Network.On) {
            // Counting stops once the play count reaches 41, which keeps it above the 5 and 7
            // gates for undo and removal.
            if(P7ASave.instance.PlayCount <= 40)
                P7ASave.instance.PlayCount += 1;
            UnlockBoot.UnLock();
            BeforReportBattle();
        }
        P7ASave.save();
    }
    // 更新文字
    void CheckTxt() {
        // m_NowLevel only grows here, since it is compared with every box and never lowered.
        for(int x = 0; x < m_Box.GetLength(0); x++) {
            for(int y = 0; y < m_Box.GetLength(1); y++) {
                if(m_Box[x, y] == null) continue;
                if(m_NowLevel < m_Box[x, y].m_Value) {
                    m_NowLevel = m_Box[x, y].m_Value;
                }
            }
        }

        // Records the highest tile reached per themed texture.
        if(m_PlayTexture == (int)TextureState.Lokki) {
            P7ASave.instance.BestLokkiLevel = P7ASave.instance.BestLokkiLevel < m_NowLevel ? m_NowLevel : P7ASave.instance.BestLokkiLevel;
        } else if(m_PlayTexture == (int)TextureState.Sheep) {
            P7ASave.instance.BestSheepLevel = P7ASave.instance.BestSheepLevel < m_NowLevel ? m_NowLevel : P7ASave.instance.BestSheepLevel;
        }

        // Bonus time is granted when the highest tile first reaches a new value of 8 or more.
        // Example: reaching 16 after 8 adds 16 s; reaching 2048 adds the 512 s cap.
        if((m_NowLevel >= 8) && (m_NowLevel > m_TimeLimitLevel)) {
            Vector3 effectpos = new Vector3(-0.15f, -0.1f, 0);
            m_GameTime += Mathf.Min(512f, (float)m_NowLevel);
            StartCoroutine(AddGameTimeAnimation());

            TextEffect.PlayAndForget("+ " + (Mathf.Min(512, (float)m_NowLevel)) + " sec",68,
                    effectpos, 
                    new TextEffectPackage(
                        new TextColorTween(new Color(0f, 0.5f, 0.4f, 1f), new Color(0f, 0.5f, 0.4f, 0), 0.8f),
                        new TextScaleTween(1f, 1f, 1f),
                        new TextPositionTween(effectpos,new Vector3(effectpos.x, effectpos.y+150), 0.8f)));
            MasterAudio.PlaySoundAndForget("AddTime");
        }

        // Marks this level as credited so the same tile does not add time again.
        m_TimeLimitLevel = m_NowLevel;
        switch(GameStates.m_Mode) {
            case GameStates.GameMode.General://經典、自訂
                // An unlock fires only when the highest tile equals the threshold exactly and its
                // flag is still 0; the loop length comes from the save's array, so m_locklevel and
                // m_Effect need at least that many entries.
                for(int i = 0; i < P7ASave.instance.Glocklevel.Length; i++) {
                    if(m_NowLevel == m_locklevel[i] && P7ASave.instance.Glocklevel[i] == 0) {
                        P7ASave.instance.Glocklevel[i] = 1;
                        m_Effect[i].Show(Vector3.zero, m_NowLevel, m_PlayTexture);
                    }
                }
                // Per-size records: the highest level and best score, with m_isNewBest latched
                // once the current score beats the stored best.
                if(m_Size == 0) {
                    P7ASave.instance.BestGLevel = P7ASave.instance.BestGLevel < m_NowLevel ? m_NowLevel : P7ASave.instance.BestGLevel;
                    m_isNewBest = m_isNewBest || P7ASave.instance.BestGScore < m_NowScore;
                    P7ASave.instance.BestGScore = P7ASave.instance.BestGScore < m_NowScore ? m_NowScore : P7ASave.instance.BestGScore;
                    m_UIControl.m_MaxScoreTxt.text = P7ASave.instance.BestGScore.ToString();
                } else if(m_Size == 1) {
                    P7ASave.instance.BestGLevel5 = P7ASave.instance.BestGLevel5 < m_NowLevel ? m_NowLevel : P7ASave.instance.BestGLevel5;
                    m_isNewBest = m_isNewBest || P7ASave.instance.BestGScore5 < m_NowScore;
                    P7ASave.instance.BestGScore5 = P7ASave.instance.BestGScore5 < m_NowScore ? m_NowScore : P7ASave.instance.BestGScore5;
                    m_UIControl.m_MaxScoreTxt.text = P7ASave.instance.BestGScore5.ToString();
                } else if(m_Size == 2) {
                    P7ASave.instance.BestGLevel6 = P7ASave.instance.BestGLevel6 < m_NowLevel ? m_NowLevel : P7ASave.instance.BestGLevel6;
                    m_isNewBest = m_isNewBest || P7ASave.instance.BestGScore6 < m_NowScore;
                    P7ASave.instance.BestGScore6 = P7ASave.instance.BestGScore6 < m_NowScore ? m_NowScore : P7ASave.instance.BestGScore6;
                    m_UIControl.m_MaxScoreTxt.text = P7ASave.instance.BestGScore6.ToString();
                } else if(m_Size == 3) {
                    P7ASave.instance.BestGLevel8 = P7ASave.instance.BestGLevel8 < m_NowLevel ? m_NowLevel : P7ASave.instance.BestGLevel8;
                    m_isNewBest = m_isNewBest || P7ASave.instance.BestGScore8 < m_NowScore;
                    P7ASave.instance.BestGScore8 = P7ASave.instance.BestGScore8 < m_NowScore ? m_NowScore : P7ASave.instance.BestGScore8;
                    m_UIControl.m_MaxScoreTxt.text = P7ASave.instance.BestGScore8 < m_NowScore ? m_NowScore.ToString() : P7ASave.instance.BestGScore8.ToString();
                }

                m_UIControl.m_NowScoreTxt.text = m_NowScore.ToString();
                break;
            case GameStates.GameMode.Special://超耗記憶體
                for(int i = 0; i < P7ASave.instance.Slocklevel.Length; i++) {
                    if(m_NowLevel == m_locklevel[i] && P7ASave.instance.Slocklevel[i] == 0) {
                        P7ASave.instance.Slocklevel[i] = 1;
                        m_Effect[i].Show(Vector3.zero, m_NowLevel, m_PlayTexture);
                    }
                }
                P7ASave.instance.BestSLevel = P7ASave.instance.BestSLevel < m_NowLevel ? m_NowLevel : P7ASave.instance.BestSLevel;
                m_isNewBest = m_isNewBest || P7ASave.instance.BestSScore < m_NowScore;
                P7ASave.instance.BestSScore = P7ASave.instance.BestSScore < m_NowScore ? m_NowScore : P7ASave.instance.BestSScore;
                m_UIControl.m_MaxScoreTxt.text = P7ASave.instance.BestSScore.ToString();
                m_UIControl.m_NowScoreTxt.text = m_NowScore.ToString();
                break;
            case GameStates.GameMode.RankTime://時間賽
                m_isNewBest = m_isNewBest || P7ASave.instance.BestTLevel < m_NowLevel;
                P7ASave.instance.BestTLevel = P7ASave.instance.BestTLevel < m_NowLevel ? m_NowLevel : P7ASave.instance.BestTLevel;
                m_UIControl.m_MaxScoreTxt.text = P7ASave.instance.BestTLevel.ToString();
                m_UIControl.m_NowScoreTxt.text = m_NowLevel.ToString();
                break;
            case GameStates.GameMode.RankMove:
                m_UIControl.m_NowScoreTxt.text = m_MoveCount.ToString();
                if(m_NowLevel >= 2048) {
                    // Stored best is 99999 minus moves; a lower move count wins. Example: stored
                    // 99799 (200 moves) and a finish in 150 stores 99849.
                    m_isNewBest = m_isNewBest || (99999 - P7ASave.instance.MoveCount) > m_MoveCount;
                    if((99999 - P7ASave.instance.MoveCount) > m_MoveCount)
                        P7ASave.instance.MoveCount = 99999 - m_MoveCount;
                    m_UIControl.m_MaxScoreTxt.text = (99999 - P7ASave.instance.MoveCount).ToString();
                    // Reaching 2048 ends a RankMove game at once with no continue offer.
                    m_isNotOverGame = true;
                    m_State = GameState.Over;
                    CheckOverGame();
                }
                break;
        }
        // The board is saved only while a game is in progress.
        if(P7ASave.instance.isPlayGame) {
            P7ASave.SaveGameBox(m_Box, m_PlayTexture, m_NowScore, m_NowLevel, m_MoveCount, m_GameTime, m_isNotOverGame);
        }
    }


    // 紀錄方塊
    void RecordBox() {
        // 如果超過倒退步驟

        if(m_RecordCount > 0) {
            for(int x = 14; x > 0; x--) {
                m_RecordScore[x] = m_RecordScore[x - 1];
                for(int y = 0; y < m_RecordBox.GetLength(1); y++) {
                    m_RecordBox[x, y, 0] = m_RecordBox[x - 1, y, 0];
                    m_RecordBox[x, y, 1] = m_RecordBox[x - 1, y, 1];
                    m_RecordBox[x, y, 2] = m_RecordBox[x - 1, y, 2];
                    m_RecordBox[x, y, 3] = m_RecordBox[x - 1, y, 3];
                }
            }
        }
        // Every entry of slot 0 is overwritten, including unused ones with value 0.
        m_RecordScore[0] = m_MoveScore;
        for(int x = 0; x < m_MoveBox.GetLength(0); x++) {
            m_RecordBox[0, x, 0] = m_MoveBox[x, 0];
            m_RecordBox[0, x, 1] = m_MoveBox[x, 1];
            m_RecordBox[0, x, 2] = m_MoveBox[x, 2];
            m_RecordBox[0, x, 3] = m_MoveBox[x, 3];
        }

        // The count grows by one per move up to 15 and then stays there.
        m_RecordCount = m_RecordCount + (m_RecordCount >= 15 ? 0 : 1);
    }

    // 產生方塊
    void CreateBox(int i_CreateCount) {
        ArrayList i_ArrayList = new ArrayList();
        i_ArrayList.Clear();

        // Each cell is keyed as x * 10 + y, which stays unambiguous because coordinates are at
        // most 7.
        for(int x = 0; x < m_Box.GetLength(0); x++) {
            for(int y = 0; y < m_Box.GetLength(1); y++) {
                i_ArrayList.Add(x * 10 + y);
            }
        }
        int i_Count = 0;
        for(int x = 0; x < m_Box.GetLength(0); x++) {
            for(int y = 0; y < m_Box.GetLength(1); y++) {
                if(m_Box[x, y] != null) {
                    // Occupied cells are removed by the box's own coordinates, which KeyMove keeps
                    // in step with its array slot.
                    int cellKey = m_Box[x, y].m_nowX * 10 + m_Box[x, y].m_nowY;
                    i_ArrayList.Remove(cellKey);
                    i_Count += 1;
                }
            }
        }


        for(int i = 0; i < i_CreateCount; i++) {

            int x = 0;
            int y = 0;
            int i_idx = 0;
            i_idx = Random.Range(0, i_ArrayList.Count);
            // The key is padded to two digits and split back. Example: key 23 gives x 2, y 3; key
            // 3 becomes "03", giving x 0, y 3.
            x = int.Parse(i_ArrayList[i_idx].ToString().PadLeft(2, '0').Substring(0, 1));
            y = int.Parse(i_ArrayList[i_idx].ToString().PadLeft(2, '0').Substring(1, 1));
            // The first inactive pooled box is claimed. A tile spawned on an empty board is a 2;
            // otherwise it is a 4 with 15% chance. Its flag is set only in Special mode, 25% of
            // the time.
            for(int j = 0; j < m_BoxInit.Length; j++) {
                if(!m_BoxInit[j].gameObject.activeInHierarchy) {
                    m_Box[x, y] = m_BoxInit[j];
                    break;
                }
            }
            //////////////////////////////////
            //////////// 產生方塊  ///////////
            //////////////////////////////////

            m_Box[x, y].Create(i_Count == 0 ? 2 : Random.Range(0, 100) < 15 ? 4 : 2, Random.Range(0, 100) < 25 && GameStates.m_Mode == GameStates.GameMode.Special);
            m_Box[x, y].m_nowX = x;
            m_Box[x, y].m_nowY = y;
            m_Box[x, y].transform.localPosition = SetPosition(m_Size, x, y);

            // Removing the chosen key stops a second spawn in the same call from reusing the cell.
            i_ArrayList.RemoveAt(i_idx);

            // Counting the new tile lets a second spawn in the same call be a 4.
            i_Count += 1;
        }
    }

    // 繼續遊戲計時
    IEnumerator ContinueGameTime() {
        // Starts at 11 so the floored display begins at 10.
        float _timer = 11f;
        NguiUtil.SetColor(m_UIControl.m_ContinueGameTimeTxt, new Color(1f, 1f, 0f));

        while(m_State == GameState.Over && m_UIControl.m_ContinueGamePanel.activeInHierarchy) {
            _timer -= Time.fixedDeltaTime;
            m_UIControl.m_ContinueGameTimeTxt.text = Mathf.FloorToInt(_timer).ToString();
            // Colour bands: yellow at 7 and above, orange from 4 to 7, red below 4.
            if(_timer >= 7) {
                NguiUtil.SetColor(m_UIControl.m_ContinueGameTimeTxt, new Color(1f, 1f, 0f));
                m_UIControl.m_ContinueGameTimeTxt.effectColor = new Color(1f, 1f, 0f);
            } else if(_timer >= 4 && _timer < 7) {
                NguiUtil.SetColor(m_UIControl.m_ContinueGameTimeTxt, new Color(1f, 0.5f, 0f));
                m_UIControl.m_ContinueGameTimeTxt.effectColor = new Color(1f, 0.5f, 0f);
            } else if(_timer < 4) {
                NguiUtil.SetColor(m_UIControl.m_ContinueGameTimeTxt, new Color(1f, 0f, 0f));
                m_UIControl.m_ContinueGameTimeTxt.effectColor = new Color(1f, 0f, 0f);
            }

            // The game ends when one second is left, and the label is forced to 0.
            if(_timer <= 1) {
                m_UIControl.m_ContinueGameTimeTxt.text = "0";
                m_UIControl.m_ContinueGamePanel.SetActive(false);
                OverGame();
                break;
            }
            yield return new WaitForFixedUpdate();
        }
    }

    // 倒數計時
    IEnumerator CountdownGameTime() {
        // A loop is already running, so this call exits and the existing loop keeps counting.
        if(m_isTimeCountdown) {
            yield return null;
            yield break;
        }
        m_isTimeCountdown = true;
        // 倒數時顏色需要變換
        while(m_State != GameState.Over) {
            // 時間倒數
            m_GameTime = m_GameTime - Time.fixedDeltaTime;
            // The red warning appears only when the highest tile is at least 16 and ten seconds or
            // fewer remain.
            if(m_NowLevel >= 16 && m_GameTime <= 10) {
                m_UIControl.m_GameTimeTxt.color = Color.red;
                m_UIControl.m_GameTimeTxt.effectColor = Color.red;
                // 提示警戒
                NguiUtil.SetColor(m_UIControl.m_WarningUI, new Color(1f, 0f, 0f, m_WarnCurve.Evaluate(m_GameTime / 10)));
            } else {
                m_UIControl.m_GameTimeTxt.color = new Color(1f, 0.342f, 0.126f, 1f);
                m_UIControl.m_GameTimeTxt.effectColor = new Color(1f, 0.342f, 0.126f, 1f);
                NguiUtil.SetColor(m_UIControl.m_WarningUI, new Color(1f, 0f, 0f, 0f));
            }

            m_UIControl.m_GameTimeTxt.text = m_GameTime.ToString("#0.0");
            m_UIControl.m_GameTimeTxtS.text = m_GameTime.ToString("#0.0");
            // Time is up: Over is set before CheckOverGame so the end-of-game branch runs even
            // though moves remain.
            if(m_GameTime <= 0) {
                m_UIControl.m_GameTimeTxt.text = "0.0";
                m_State = GameState.Over;
                CheckTxt();
                CheckOverGame();
            }
            yield return new WaitForFixedUpdate();
        }
        // Released when the loop exits, so the next StartCoroutine call can run a new countdown.
        m_isTimeCountdown = false;
    }


    // 增加時間動畫
    IEnumerator AddGameTimeAnimation() {
        NguiUtil.SetColor(m_UIControl.m_GameTimeTxtS, new Color(1f, 0.4f, 0.2f, 1f));
        m_UIControl.m_GameTimeTxtS.transform.localScale = new Vector3(1, 1, 1);
        // Steps of deltaTime * 4.5 cover the range from 1 to 3.
        for(float i = 1f; i < 3f; i += Time.deltaTime * 4.5f) {
            NguiUtil.SetColor(m_UIControl.m_GameTimeTxtS, new Color(1f, 0.4f, 0.2f, 1.2f - (i / 3f)));
            m_UIControl.m_GameTimeTxtS.transform.localScale = new Vector3(i, i, 1);
            yield return new WaitForFixedUpdate();
        }
        NguiUtil.SetColor(m_UIControl.m_GameTimeTxtS, new Color(1f, 0.4f, 0.2f, 0f));
        m_UIControl.m_GameTimeTxtS.transform.localScale = new Vector3(3, 3, 1);
    }




    // Report 紀錄表
    public void BeforReportBattle() {
        result = new JSONClass();
        result["baccarat"].AsBool = true;//操作格式
        result["xp"].AsFloat = 0;
        result["coin"].AsDouble = (float)P7ASave.instance.coin;
        result["topCoin"].AsInt = 0;
        result["gem"].AsDouble = (float)P7ASave.instance.gem;
        result["unlocklevel"].AsInt = P7ASave.instance.PlayCount;
        result["bestGS"].AsDouble = (float)P7ASave.instance.BestGScore;
        result["bestGL"].AsDouble = (float)P7ASave.instance.BestGLevel;
        result["bestGS5"].AsDouble = (float)P7ASave.instance.BestGScore5;
        result["bestGL5"].AsDouble = (float)P7ASave.instance.BestGLevel5;
        result["bestGS6"].AsDouble = (float)P7ASave.instance.BestGScore6;
        result["bestGL6"].AsDouble = (float)P7ASave.instance.BestGLevel6;
        result["bestGS8"].AsDouble = (float)P7ASave.instance.BestGScore8;
        result["bestGL8"].AsDouble = (float)P7ASave.instance.BestGLevel8;    

        result["bestLS"].AsDouble = (float)P7ASave.instance.BestSheepLevel;    
        result["bestLL"].AsDouble = (float)P7ASave.instance.BestLokkiLevel;    

        result["bestSS"].AsDouble = (float)P7ASave.instance.BestSScore;        
        result["bestSL"].AsDouble = (float)P7ASave.instance.BestSLevel;
        result["bestSS5"].AsDouble = 0; 
        result["bestSL5"].AsDouble = 0;
        result["bestSS6"].AsDouble = 0;
        result["bestSL6"].AsDouble = 0;
        result["bestSS8"].AsDouble = 0;
        result["bestSL8"].AsDouble = 0;

        result["bestTS"].AsDouble = (float)P7ASave.instance.BestTScore;        
        result["bestTL"].AsDouble = (float)P7ASave.instance.BestTLevel;

        result["removebox"].AsDouble = (float)P7ASave.instance.RemoveBox;
        result["bestMove"].AsDouble = (float)P7ASave.instance.MoveCount;

        // Daily and weekly entries carry the current result only for the board and mode just
        // played; all others are 0.
        result["dailyGscore"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.General && m_Size == 0 ? m_NowScore : 0);
        result["dailySscore"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.Special && m_Size == 0 ? m_NowScore : 0);
        result["dailyTlevel"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.RankTime && m_Size == 0 ? m_NowLevel : 0);
        // Move entries are sent as 99999 minus moves, and only once the 2048 tile is reached.
        result["dailyMmove"].AsDouble = GameStates.m_Mode == GameStates.GameMode.RankMove && m_Size == 0 && m_NowLevel >= 2048 ? (99999 - m_MoveCount) : 0;
        
        result["weekGscore"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.General && m_Size == 0 ? m_NowScore : 0);
        result["weekSscore"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.Special && m_Size == 0 ? m_NowScore : 0);
        result["weekTlevel"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.RankTime && m_Size == 0 ? m_NowLevel : 0);
        result["weekMmove"].AsDouble = GameStates.m_Mode == GameStates.GameMode.RankMove && m_Size == 0 && m_NowLevel >= 2048 ? (99999 - m_MoveCount) : 0;

        result["dailyGscore5"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.General && m_Size == 1 ? m_NowScore : 0);
        result["dailySscore5"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.Special && m_Size == 1 ? m_NowScore : 0);
        result["weekGscore5"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.General && m_Size == 1 ? m_NowScore : 0);
        result["weekSscore5"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.Special && m_Size == 1 ? m_NowScore : 0);
        
        result["dailyGscore6"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.General && m_Size == 2 ? m_NowScore : 0);
        result["dailySscore6"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.Special && m_Size == 2 ? m_NowScore : 0);
        result["weekGscore6"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.General && m_Size == 2 ? m_NowScore : 0);
        result["weekSscore6"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.Special && m_Size == 2 ? m_NowScore : 0);
        
        result["dailyGscore8"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.General && m_Size == 3 ? m_NowScore : 0);
        result["dailySscore8"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.Special && m_Size == 3 ? m_NowScore : 0);
        result["weekGscore8"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.General && m_Size == 3 ? m_NowScore : 0);
        result["weekSscore8"].AsDouble = (float)(GameStates.m_Mode == GameStates.GameMode.Special && m_Size == 3 ? m_NowScore : 0);

        // Each ranked value is a nested object with a number value and flags, placed under its own
        // key.
        JSONClass rank = new JSONClass();
        rank = new JSONClass();
        rank["updateSetting"].AsBool = true;
        rank["dataValue"].AsDouble = (float)m_NowLevel;
        rank["dataType"] = "number";
        rank["cmp"].AsBool = true;
        result["maxlevel"] = rank;

        rank = new JSONClass();
        rank["updateSetting"].AsBool = true;
        rank["dataValue"].AsDouble = (float)P7ASave.instance.BestGLevel;
        rank["dataType"] = "number";
        rank["cmp"].AsBool = true;
        result["gmaxlevel"] = rank;

        rank = new JSONClass();
        rank["updateSetting"].AsBool = true;
        rank["dataValue"].AsDouble = (float)P7ASave.instance.BestTLevel;
        rank["dataType"] = "number";
        rank["cmp"].AsBool = true;
        result["tmaxlevel"] = rank;

        ZallaDexLogin.GameServer.reportBattle(result, OnBattleReport);
    }
    /// <summary>
    /// On a successful report it refreshes the HUD, requests daily and achievement updates, opens
    /// the check-in panel when available and checks activities and mail; on error it does nothing.
    /// </summary>
    void OnBattleReport(string error, JSONClass message) {

        if(error != null) {
            return;
        }

        P7AHUD.instance.UpdateHUD();

        ZallaDexLogin.GameServer.dailyDoneQuery( OnDailyUpdated);
        ZallaDexLogin.GameServer.achieveQuery(OnTrophyUpdated);

        if(ZallaDexLogin.GameServer.playerInfo.canCheckin && P7AHUD.instance.checkinPanel != null) {
            CheckinTab.firstOpen = true;
            OpenPanelButton.Open(P7AHUD.instance.checkinPanel);
        }
        NewAtvice.CheckAtvice();
        NewMail.CheckMail();
    }
    void OnTrophyUpdated(string error, string message) {
        if(error != null) {
            return;
        }
    }
    void OnDailyUpdated(string error, string message) {
        if(error != null) {
            return;
        }
    }

    // 改變方塊位置
    Vector3 SetPosition(int size, int x, int y) {
        float _x = 0;
        float _y = 0;
        switch(size) {
            case 0:
                // 4x4 cells are 160 apart: -240, -80, 80, 240.
                switch(x) {
                    case 0:
                        _x = -240;
                        break;
                    case 1:
                        _x = -80;
                        break;
                    case 2:
                        _x = 80;
                        break;
                    default:
                        _x = 240;
                        break;
                }

                switch(y) {
                    case 0:
                        _y = 240;
                        break;
                    case 1:
                        _y = 80;
                        break;
                    case 2:
                        _y = -80;
                        break;
                    default:
                        _y = -240;
                        break;
                }
                break;
            // 5x5 cells are 135 apart, with column 2 at the centre.
            case 1:
                switch(x) {
                    case 0:
                        _x = -270;
                        break;
                    case 1:
                        _x = -135;
                        break;
                    case 2:
                        _x = 0;
                        break;
                    case 3:
                        _x = 135;
                        break;
                    default:
                        _x = 270;
                        break;
                }

                switch(y) {
                    case 0:
                        _y = 270;
                        break;
                    case 1:
                        _y = 135;
                        break;
                    case 2:
                        _y = 0;
                        break;
                    case 3:
                        _y = -135;
                        break;
                    default:
                        _y = -270;
                        break;
                }
                break;
            // 6x6 cells are 115 apart. Example: x = 3 gives 57.5.
            case 2:
                switch(x) {
                    case 0:
                        _x = -287.5f;
                        break;
                    case 1:
                        _x = -172.5f;
                        break;
                    case 2:
                        _x = -57.5f;
                        break;
                    case 3:
                        _x = 57.5f;
                        break;
                    case 4:
                        _x = 172.5f;
                        break;
                    default:
                        _x = 287.5f;
                        break;
                }

                switch(y) {
                    case 0:
                        _y = 287.5f;
                        break;
                    case 1:
                        _y = 172.5f;
                        break;
                    case 2:
                        _y = 57.5f;
                        break;
                    case 3:
                        _y = -57.5f;
                        break;
                    case 4:
                        _y = -172.5f;
                        break;
                    default:
                        _y = -287.5f;
                        break;
                }
                break;
            // Any other size uses the 8x8 layout with cells 87 apart.
            default:
                switch(x) {
                    case 0:
                        _x = -304.5f;
                        break;
                    case 1:
                        _x = -217.5f;
                        break;
                    case 2:
                        _x = -130.5f;
                        break;
                    case 3:
                        _x = -43.5f;
                        break;
                    case 4:
                        _x = 43.5f;
                        break;
                    case 5:
                        _x = 130.5f;
                        break;
                    case 6:
                        _x = 217.5f;
                        break;
                    default:
                        _x = 304.5f;
                        break;
                }

                switch(y) {
                    case 0:
                        _y = 304.5f;
                        break;
                    case 1:
                        _y = 217.5f;
                        break;
                    case 2:
                        _y = 130.5f;
                        break;
                    case 3:
                        _y = 43.5f;
                        break;
                    case 4:
                        _y = -43.5f;
                        break;
                    case 5:
                        _y = -130.5f;
                        break;
                    case 6:
                        _y = -217.5f;
                        break;
                    default:
                        _y = -304.5f;
                        break;
                }
                break;
        }
        return new Vector3(_x, _y);
    }
    #endregion

    #region Enum

    /// <summary>
    /// Create covers board setup, StopMove is idle and accepting swipes, Move covers animation or
    /// pending server calls, IsEliminateItem waits for a box to remove, and Over stops the
    /// countdown and input.
    /// </summary>
    public enum GameState { Create, StopMove, Move, IsEliminateItem, Over };
    /// <summary>
    /// Values match the texture index passed to LoadGame; any other value uses the default
    /// background and music.
    /// </summary>
    public enum TextureState { MainCatBlue, Lokki, Sheep };

    #endregion
}
