/*
 * Runs the leaderboard screen. The board shown depends on four selections: scope, score type, size
 * and period. Type, size and period together form a server key such as "weekTlevel6", and changing
 * any of them requests that board, while changing only the scope re-reads rows for the current
 * key. ResetDataList turns the rows into RankData, ResetItemList maps a sliding window of them
 * onto a fixed pool of RankItem views, and Update moves that window as the scroll panel is
 * dragged. The size and period dropdowns animate in coroutines, and a Move state guards them
 * against clicks mid-animation.
 */
using UnityEngine;
using System.Collections;

public class RankPanel : MonoBehaviour,IRadioSwitch
{
    /// <summary>
    /// World reads the top board and Friend reads the friends board. MyRank and Dump both read the
    /// board returned by readLeaderboard.
    /// </summary>
    public enum RankType1
    {
        World, Friend, MyRank, Dump
    }


    /// <summary>
    /// The name of the score type is the middle part of the server key, as in "dailySscore5".
    /// </summary>
    public enum RankType2
    {
        Gscore, Sscore, Tlevel, Mmove
    }
    /// <summary>
    /// S4 adds no suffix to the key; S5, S6 and S8 add "5", "6" and "8".
    /// </summary>
    public enum RankType3
    {
        S4, S5, S6, S8
    }

    public enum RankType4
    {
        Daily, Week
    }

    /// <summary>
    /// State of the size dropdown. While it is Move, clicks on the dropdown's button and items are
    /// ignored, so an animation never restarts midway; DWList plays the same role for the period
    /// dropdown.
    /// </summary>
    public enum XXList
    {
        Open, Move, Close
    }

    public enum DWList
    {
        Open, Move, Close
    }

    /// <summary>
    /// The selection currently shown or being requested. SetPanel writes these before its request
    /// finishes, so they can run ahead of the rows on screen.
    /// </summary>
    public RankType1 m_NowRankType1;
    public RankType2 m_NowRankType2;
    public RankType3 m_NowRankType3;
    public RankType4 m_NowRankType4;

    /// <summary>
    /// The selection of the last board that loaded without error. OnBoardLoaded restores the
    /// current selection from these when a request fails.
    /// </summary>
    private RankType2 m_LoadedRankType2;
    private RankType3 m_LoadedRankType3;
    private RankType4 m_LoadedRankType4;

    /// <summary>
    /// Index into m_DataList of the row shown by the first pooled item; slot i shows entry m_Start
    /// + i.
    /// </summary>
    public int m_Start;
	public RankItem[] m_ItemList;



    public GameObject m_TypeXXBtn;
    public UILabel m_TypeXXTitle;
    public UISprite m_TypeXXArrow;
    public GameObject m_TypeXXList;
    /// <summary>
    /// The dropdown items are told apart by GameObject name, "Item1" to "Item4" here and "Item1"
    /// and "Item2" in m_TypeDW. Renaming them in the scene breaks the mapping.
    /// </summary>
    public GameObject[] m_TypeXX;


    public GameObject m_TypeDWBtn;
    public UILabel m_TypeDWTitle;
    public UISprite m_TypeDWArrow;
    public GameObject m_TypeDWList;
    public GameObject[] m_TypeDW;


    /// <summary>
    /// The panel's resting local y is -625, and Update measures drags against that value.
    /// </summary>
    public UIPanel m_ScrollPanel;

    /// <summary>
    /// Stays null until the first ResetDataList call; flipDown checks for that.
    /// </summary>
    private RankData[] m_DataList;

    public UILabel m_CompareTitle;
    public UILabel m_CompareValue;
    public UILabel m_RankValue;

    public GameObject m_RankType1Btn;
    public UILabel m_RankType1Title;

    /// <summary>
    /// These objects are shown only while the 4×4 size is chosen.
    /// </summary>
    public GameObject[] m_Rank44;

    private XXList m_XXlist;
    private DWList m_DWlist;


    /// <summary>
    /// Each time the panel is enabled, both lists collapse to zero height and are marked Close.
    /// This keeps a list left in Move, for example by a coroutine that stopped when the object was
    /// deactivated, from blocking clicks forever.
    /// </summary>
    void OnEnable()
    {
        m_XXlist = XXList.Close;
        m_DWlist = DWList.Close;

        m_TypeXXList.transform.localScale = new Vector3(1f, 0f, 1f);
        m_TypeDWList.transform.localScale = new Vector3(1f, 0f, 1f);
    }
    /// <summary>
    /// The key "dailyGscore" requested here matches the World, Gscore, S4, Daily defaults that
    /// OnInit sets.
    /// </summary>
    void Start()
    {
        m_RankType1Title.text = TextLocalization.Language.text("worldRank");

        UIEventListener.Get(m_RankType1Btn).onPress = OnPressRankType1;
        
        
        UIEventListener.Get(m_TypeXXBtn).onClick = OnClickXXBtn;
        UIEventListener.Get(m_TypeDWBtn).onClick = OnClickDWBtn;

        for (int i = 0; i < m_TypeXX.Length; i++)
        {
            UIEventListener.Get(m_TypeXX[i]).onClick = OnClickXXItem;
        }
        for (int i = 0; i < m_TypeDW.Length; i++)
        {
            UIEventListener.Get(m_TypeDW[i]).onClick = OnClickDWItem;
        }

        
        Loading.Show(false);
        ZallaDexLogin.GameServer.retreiveLeaderboard("dailyGscore", OnInit);
    }

    void OnInit(string error, string message)
    {
        Loading.Hide();

        // On failure, only a notice is shown; no selection or data is changed.
        if (error != null)
        {
            TextEffect.Notice(TextLocalization.Language.text("reportFail"));

            return;
        }

        // The current and loaded selections both start at the defaults, so a later failed request
        // rolls back to this board.
        m_NowRankType1 = RankType1.World;
        m_NowRankType2 = RankType2.Gscore;
        m_NowRankType3 = RankType3.S4;
        m_NowRankType4 = RankType4.Daily;
        m_LoadedRankType2 = m_NowRankType2;
        m_LoadedRankType3 = m_NowRankType3;
        m_LoadedRankType4 = m_NowRankType4;

        m_XXlist = XXList.Close;
        m_DWlist = DWList.Close;

        m_TypeDWTitle.text = TextLocalization.Language.text("dailyldrboard");

        // The scroll position is reset together with m_Start, because Update and the flip methods
        // assume both start from this state.
        m_ScrollPanel.transform.localPosition = new Vector3(0, -625, 0);
        m_ScrollPanel.clipOffset = new Vector2(0, 0);
        ResetDataList();

        m_Start = 0;
        ResetItemList();

        SetPlayerCompareValue();
    }

    /// <summary>
    /// Shows the player's own value and rank for the current key. For Mmove, the shown value is
    /// 99999 minus the stored one, so a stored 99975 shows 24. When that result is 0 or 99999, "- -
    /// - -" is shown instead.
    /// </summary>
    public void SetPlayerCompareValue()
    {
        string _Daily = string.Empty;

        string _size = string.Empty;

        if (m_NowRankType3 == RankType3.S4)
        {
            _size = string.Empty;
        }
        else if (m_NowRankType3 == RankType3.S5)
        {
            _size = "5";
        }
        else if (m_NowRankType3 == RankType3.S6)
        {
            _size = "6";
        }
        else if (m_NowRankType3 == RankType3.S8)
        {
            _size = "8";
        }

        if (m_NowRankType4 == RankType4.Daily)
        {
            _Daily = "daily";
        }
        else
        {
            _Daily = "week";
        }

        if (m_NowRankType2 == RankType2.Gscore)
        {
            m_CompareTitle.GetComponent<TextLocalization.LocalizedLabels>().changeText("bestscore");

            m_CompareValue.text = ZallaDexLogin.GameServer.readMyLongScore(_Daily+"Gscore" + _size).ToString();
            m_RankValue.text = ZallaDexLogin.GameServer.readMyRank(_Daily + "Gscore" + _size).ToString();
        }
        else if (m_NowRankType2 == RankType2.Sscore)
        {
            m_CompareTitle.GetComponent<TextLocalization.LocalizedLabels>().changeText("bestscore");

            m_CompareValue.text = ZallaDexLogin.GameServer.readMyLongScore(_Daily + "Sscore" + _size).ToString();
            m_RankValue.text = ZallaDexLogin.GameServer.readMyRank(_Daily + "Sscore" + _size).ToString();
        }
        else if (m_NowRankType2 == RankType2.Tlevel)
        {
            m_CompareTitle.GetComponent<TextLocalization.LocalizedLabels>().changeText("bestlevel");

            m_CompareValue.text = ZallaDexLogin.GameServer.readMyLongScore(_Daily + "Tlevel" + _size).ToString();
            m_RankValue.text = ZallaDexLogin.GameServer.readMyRank(_Daily + "Tlevel" + _size).ToString();
        }
        else if (m_NowRankType2 == RankType2.Mmove)
        {
            m_CompareTitle.GetComponent<TextLocalization.LocalizedLabels>().changeText("bestmoves");

            double _compareScore = 99999 - ZallaDexLogin.GameServer.readMyLongScore(_Daily + "Mmove" + _size);

            if (_compareScore == 0 || _compareScore == 99999)
            {
                m_CompareValue.text = "- - - -";
            }
            else 
            {
                m_CompareValue.text = _compareScore.ToString();
            }

            m_RankValue.text = ZallaDexLogin.GameServer.readMyRank(_Daily + "Mmove" + _size).ToString();
        }
    }

    /// <summary>
    /// Refills every pooled view from the window that starts at m_Start, and hides slots past the
    /// end of the data. For example, with 5 entries, 8 views and m_Start 0, views 0 to 4 are filled
    /// and 5 to 7 are hidden. Mmove rows use the same 99999 inversion and dash rule as
    /// SetPlayerCompareValue.
    /// </summary>
    private void ResetItemList()
    {
        for (int i = 0; i < m_ItemList.Length; i++)
        {
            int _idx = m_Start + i;
            if (_idx < m_DataList.Length)
            {
                RankData _item = m_DataList[_idx];

                if (m_NowRankType2 == RankType2.Mmove)
                {
                    double _compareScore = 99999 - double.Parse(_item.CompareValue);

                    if (_compareScore == 0 || _compareScore == 99999)
                    {
                        m_ItemList[i].Setup(_item.Rank, _item.fbid, _item.PlayerName, "- - - -");
                    }
                    else 
                    {
                        m_ItemList[i].Setup(_item.Rank, _item.fbid, _item.PlayerName, _compareScore.ToString());
                    }
                }
                else 
                {
                    m_ItemList[i].Setup(_item.Rank, _item.fbid, _item.PlayerName, _item.CompareValue);
                }

                
            }
            else
            {
                m_ItemList[i].Disable();
            }
        }
    }




    /// <summary>
    /// Runs every frame. While the panel is dragged above -595, the window advances one row per
    /// frame. Below -655 it steps back one row, but only while m_Start is above 0.
    /// </summary>
    void Update()
    {
        if (m_ScrollPanel.transform.localPosition.y > -595f)
        {

            flipDown();
        }
        else if (m_ScrollPanel.transform.localPosition.y < -655f)
        {
            if (m_Start > 0)
                flipUp();
        }
    }
    /// <summary>
    /// Stops once m_Start + 8 reaches the entry count; with 20 entries, m_Start stops at 12. The
    /// panel then moves down 30 while the clip offset moves up 30. This keeps the clipped area in
    /// place and brings y back toward -625, which ends the flipping.
    /// </summary>
    void flipDown()
    {
        if (m_DataList == null)
        {
            return;
        }

        if (m_Start + 8 >= m_DataList.Length)
        {
            return;
        }
        m_Start = m_Start + 1;

        ResetItemList();

        m_ScrollPanel.transform.localPosition = m_ScrollPanel.transform.localPosition - new Vector3(0, 30, 0);
        m_ScrollPanel.clipOffset = m_ScrollPanel.clipOffset + new Vector2(0, 30);
    }


    /// <summary>
    /// Mirror of flipDown. It has no lower bound of its own and relies on Update's m_Start &gt; 0
    /// check.
    /// </summary>
    void flipUp()
    {
        m_Start = m_Start - 1;

        ResetItemList();

        m_ScrollPanel.transform.localPosition = m_ScrollPanel.transform.localPosition + new Vector3(0, 30, 0);
        m_ScrollPanel.clipOffset = m_ScrollPanel.clipOffset - new Vector2(0, 30);
    }



    /// <summary>
    /// Index 0 to 2 picks the scope World, Friend or MyRank. Index 3 to 6 picks the score type
    /// Gscore, Sscore, Tlevel or Mmove, 7 to 10 picks the size S4, S5, S6 or S8, and 11 and 12 pick
    /// Daily or Week. Any other index changes nothing.
    /// </summary>
    public void SetPanel(int idx)
    {
        RankType1 _type1 = m_NowRankType1;
        RankType2 _type2 = m_NowRankType2;
        RankType3 _type3 = m_NowRankType3;
        RankType4 _type4 = m_NowRankType4;

        if (idx == 0)
        {
            _type1 = RankType1.World;

        }
        else if (idx == 1)
        {
            _type1 = RankType1.Friend;
        }
        else if (idx == 2)
        {
            _type1 = RankType1.MyRank;
        }
        else if (idx == 3)
        {
            _type2 = RankType2.Gscore;
        }
        else if (idx == 4)
        {
            _type2 = RankType2.Sscore;
        }
        else if (idx == 5)
        {
            _type2 = RankType2.Tlevel;
        }
        else if (idx == 6)
        {
            _type2 = RankType2.Mmove;
        }
        else if (idx == 7)
        {
            _type3 = RankType3.S4;
        }
        else if (idx == 8)
        {
            _type3 = RankType3.S5;
        }
        else if (idx == 9)
        {
            _type3 = RankType3.S6;
        }
        else if (idx == 10)
        {
            _type3 = RankType3.S8;
        }
        else if (idx == 11)
        {
            _type4 = RankType4.Daily;
        }
        else if (idx == 12)
        {
            _type4 = RankType4.Week;
        }

        // For example, Week with S6 gives "week" and "6", so Tlevel becomes "weekTlevel6". The
        // same key building appears in SetPlayerCompareValue and ResetDataList, and all three must
        // agree.
        string _Daily = string.Empty;

        string _size = string.Empty;

        if (_type3 == RankType3.S4)
        {
            _size = string.Empty;
        }
        else if (_type3 == RankType3.S5)
        {
            _size = "5";
        }
        else if (_type3 == RankType3.S6)
        {
            _size = "6";
        }
        else if (_type3 == RankType3.S8)
        {
            _size = "8";
        }

        if (_type4 == RankType4.Daily)
        {
            _Daily = "daily";
        }
        else 
        {
            _Daily = "week";
        }

        // The new selection is stored before the request so that OnBoardLoaded can use it.
        // Meanwhile, the m_Loaded fields keep the previous selection in case the request fails.
        if (_type2 != m_NowRankType2 || _type3 != m_NowRankType3 || _type4 != m_NowRankType4)
        {
            m_NowRankType1 = _type1;
            m_NowRankType2 = _type2;
            m_NowRankType3 = _type3;
            m_NowRankType4 = _type4;

            string _key = "dailyGscore";

            if (m_NowRankType2 == RankType2.Gscore)
            {
                _key = _Daily + "Gscore" + _size;
            }
            else if (m_NowRankType2 == RankType2.Sscore)
            {
                _key = _Daily + "Sscore" + _size;
            }
            else if (m_NowRankType2 == RankType2.Tlevel)
            {
                _key = _Daily + "Tlevel" + _size;
            }
            else if (m_NowRankType2 == RankType2.Mmove)
            {
                _key = _Daily + "Mmove" + _size;
            }

            Loading.Show(false);
            ZallaDexLogin.GameServer.retreiveLeaderboard(_key, OnBoardLoaded);
        }
        else
        {
            // A scope change on its own re-reads rows for the unchanged key without a server
            // request, then resets the window and scroll as a load would. Choosing the current
            // selection again does nothing.
            if (_type1 != m_NowRankType1)
            {
                m_NowRankType1 = _type1;
                m_NowRankType2 = _type2;


                ResetDataList();

                m_Start = 0;
                ResetItemList();

                m_ScrollPanel.transform.localPosition = new Vector3(0, -625, 0);
                m_ScrollPanel.clipOffset = new Vector2(0, 0);

                SetPlayerCompareValue();
            }
        }
    }

    /// <summary>
    /// On error, the type, size and period return to the last loaded board. On success, this
    /// selection becomes the loaded one, and the rows, window, scroll position and player summary
    /// are rebuilt.
    /// </summary>
    void OnBoardLoaded(string error, string message)
    {
        Loading.Hide();

        if (error != null)
        {
            m_NowRankType2 = m_LoadedRankType2;
            m_NowRankType3 = m_LoadedRankType3;
            m_NowRankType4 = m_LoadedRankType4;
            TextEffect.Notice(TextLocalization.Language.text("reportFail"));

            return;
        }
        m_LoadedRankType2 = m_NowRankType2;
        m_LoadedRankType3 = m_NowRankType3;
        m_LoadedRankType4 = m_NowRankType4;

        ResetDataList();


        m_Start = 0;
        ResetItemList();


        m_ScrollPanel.transform.localPosition = new Vector3(0, -625, 0);
        m_ScrollPanel.clipOffset = new Vector2(0, 0);

        SetPlayerCompareValue();
    }



    /// <summary>
    /// Any scope other than World or Friend reads from readLeaderboard.
    /// </summary>
    void ResetDataList()
    {
        string _Daily = string.Empty;

        string _size = string.Empty;

        if (m_NowRankType3 == RankType3.S4)
        {
            _size = string.Empty;
        }
        else if (m_NowRankType3 == RankType3.S5)
        {
            _size = "5";
        }
        else if (m_NowRankType3 == RankType3.S6)
        {
            _size = "6";
        }
        else if (m_NowRankType3 == RankType3.S8)
        {
            _size = "8";
        }

        if (m_NowRankType4 == RankType4.Daily)
        {
            _Daily = "daily";
        }
        else
        {
            _Daily = "week";
        }

        string _key = "dailyGscore";

        if (m_NowRankType2 == RankType2.Gscore)
        {
            _key = _Daily + "Gscore" + _size;
        }
        else if (m_NowRankType2 == RankType2.Sscore)
        {
            _key = _Daily + "Sscore" + _size;
        }
        else if (m_NowRankType2 == RankType2.Tlevel)
        {
            _key = _Daily + "Tlevel" + _size;
        }
        else if (m_NowRankType2 == RankType2.Mmove)
        {
            _key = _Daily + "Mmove" + _size;
        }

        bool _Ishighbest = false;

        if (m_NowRankType1 == RankType1.World)
        {
            m_DataList = RankData.Parse(ZallaDexLogin.GameServer.readLeaderboardTop(_key), _Ishighbest);
               
        }
        else if (m_NowRankType1 == RankType1.Friend)
        {
            m_DataList = RankData.Parse(ZallaDexLogin.GameServer.readLeaderboardFriends(_key), _Ishighbest);
        }
        else
        {
            m_DataList = RankData.Parse(ZallaDexLogin.GameServer.readLeaderboard(_key), _Ishighbest);
              
        }
    }



    /// <summary>
    /// Item1 shows the m_Rank44 objects. The other items hide them and reset the score type to
    /// Gscore, so SetPanel requests the Gscore board for that size. The list then closes.
    /// </summary>
    void OnClickXXItem(GameObject go)
    {
        if (m_XXlist == XXList.Move)
        {
            return;
        }
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click", 1.0f, null, 0, null);

        if (go.name == "Item1")
        {
            m_TypeXXTitle.text = "4×4";
            for (int i = 0; i < m_Rank44.Length; i++)
            {
                m_Rank44[i].SetActive(true);
            }
            SetPanel(7);
        }
        else if (go.name == "Item2")
        {
            m_TypeXXTitle.text = "5×5";
            for (int i = 0; i < m_Rank44.Length; i++)
            {
                m_Rank44[i].SetActive(false);
            }
            m_NowRankType2 = RankType2.Gscore;
            SetPanel(8);
        }
        else if (go.name == "Item3")
        {
            m_TypeXXTitle.text = "6×6";
            for (int i = 0; i < m_Rank44.Length; i++)
            {
                m_Rank44[i].SetActive(false);
            }
            m_NowRankType2 = RankType2.Gscore;
            SetPanel(9);
        }
        else if (go.name == "Item4")
        {
            m_TypeXXTitle.text = "8×8";
            for (int i = 0; i < m_Rank44.Length; i++)
            {
                m_Rank44[i].SetActive(false);
            }

            m_NowRankType2 = RankType2.Gscore;
            SetPanel(10);
        }


        StartCoroutine(XXListOC());
    }




    /// <summary>
    /// NGUI passes true on press and false on release. Pressing greys the button; releasing
    /// restores white and cycles the scope World, MyRank, Friend and back to World, then relabels
    /// the button.
    /// </summary>
    void OnPressRankType1(GameObject go, bool state)
    {
        if (state)
        {
            NguiUtil.SetColor(go.GetComponent<UISprite>(), Color.gray);
            return;
        }
        NguiUtil.SetColor(go.GetComponent<UISprite>(), Color.white);

        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click", 1.0f, null, 0, null);

        if (m_NowRankType1 == RankType1.World)
        {
            SetPanel(2);
            m_RankType1Title.GetComponent<TextLocalization.LocalizedLabels>().changeText(TextLocalization.Language.text("myRank"));
        }
        else if (m_NowRankType1 == RankType1.MyRank)
        {
            SetPanel(1);
            m_RankType1Title.GetComponent<TextLocalization.LocalizedLabels>().changeText(TextLocalization.Language.text("frdRank"));
        }
        else
        {
            SetPanel(0);
            m_RankType1Title.GetComponent<TextLocalization.LocalizedLabels>().changeText(TextLocalization.Language.text("worldRank"));
        }
    }



    /// <summary>
    /// Closes an open period list first, so at most one list stays open; both coroutines may run at
    /// the same time.
    /// </summary>
    void OnClickXXBtn(GameObject go)
    {
        if (m_XXlist == XXList.Move)
        {
            return;
        }
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click", 1.0f, null, 0, null);
        if (m_DWlist == DWList.Open)
        {
            StartCoroutine(DWListOC());
        }
        StartCoroutine(XXListOC());
    }

    /// <summary>
    /// The step grows by nine times the frame time, so the toggle lasts about a ninth of a second.
    /// The arrow's y scale, 1 - 2y, runs from 1 to -1 as the list opens, which flips the arrow.
    /// Exact end values are set after each loop because the last step stops short of 0 or 1.
    /// </summary>
    IEnumerator XXListOC()
    {
        if (m_XXlist == XXList.Close)
        {
            m_XXlist = XXList.Move;
            m_TypeXXList.SetActive(true);

            for (float i = 0f; i < 1f; i += Time.deltaTime * 9)
            {
                float _xyz = Mathf.Min(1f, i);
                float _LocalY = 1 - _xyz * 2;
                m_TypeXXList.transform.localScale = new Vector3(1f, _xyz, 1f);
                m_TypeXXArrow.transform.localScale = new Vector3(1f, _LocalY, 1f);
                yield return new WaitForFixedUpdate();

            }

            m_TypeXXList.transform.localScale = new Vector3(1f, 1f, 1f);
            m_TypeXXArrow.transform.localScale = new Vector3(1f, -1f, 1f);

            m_XXlist = XXList.Open;
        }
        else if (m_XXlist == XXList.Open)
        {
            m_XXlist = XXList.Move;

            for (float i = 1f; i > 0f; i -= Time.deltaTime * 9)
            {
                float _xyz = Mathf.Max(0f, i);
                float _LocalY = 1 - _xyz * 2;
                m_TypeXXList.transform.localScale = new Vector3(1f, _xyz, 1f);
                m_TypeXXArrow.transform.localScale = new Vector3(1f, _LocalY, 1f);
                yield return new WaitForFixedUpdate();

            }

            m_TypeXXList.transform.localScale = new Vector3(1f, 0f, 1f);
            m_TypeXXArrow.transform.localScale = new Vector3(1f, 1f, 1f);
            m_TypeXXList.SetActive(false);

            m_XXlist = XXList.Close;
        }
    }


    void OnClickDWItem(GameObject go)
    {
        if (m_DWlist == DWList.Move)
        {
            return;
        }
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click", 1.0f, null, 0, null);

        if (go.name == "Item1")
        {
            m_TypeDWTitle.GetComponent<TextLocalization.LocalizedLabels>().changeText(TextLocalization.Language.text("dailyldrboard"));
            SetPanel(11);
        }
        else if (go.name == "Item2")
        {
            m_TypeDWTitle.GetComponent<TextLocalization.LocalizedLabels>().changeText(TextLocalization.Language.text("weekldrboard"));
            SetPanel(12);
        }

        StartCoroutine(DWListOC());
    }




    /// <summary>
    /// Mirror of OnClickXXBtn for the period list.
    /// </summary>
    void OnClickDWBtn(GameObject go)
    {
        if (m_DWlist == DWList.Move)
        {
            return;
        }
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click", 1.0f, null, 0, null);
        if (m_XXlist == XXList.Open)
        {
            StartCoroutine(XXListOC());
        }
        StartCoroutine(DWListOC());
    }

    /// <summary>
    /// Same toggle as XXListOC, but each step waits for the end of the frame. At 60 frames per
    /// second, the step is about 0.15, which gives about 7 steps.
    /// </summary>
    IEnumerator DWListOC()
    {
        if (m_DWlist == DWList.Close)
        {
            m_DWlist = DWList.Move;
            m_TypeDWList.SetActive(true);

            for (float i = 0f; i < 1f; i += Time.deltaTime * 9)
            {
                float _xyz = Mathf.Min(1f, i);
                float _LocalY = 1 - _xyz * 2;
                m_TypeDWList.transform.localScale = new Vector3(1f, _xyz, 1f);
                m_TypeDWArrow.transform.localScale = new Vector3(1f, _LocalY, 1f);
                yield return new WaitForEndOfFrame();

            }

            m_TypeDWList.transform.localScale = new Vector3(1f, 1f, 1f);
            m_TypeDWArrow.transform.localScale = new Vector3(1f, -1f, 1f);

            m_DWlist = DWList.Open;
        }
        else if (m_DWlist == DWList.Open)
        {
            m_DWlist = DWList.Move;

            for (float i = 1f; i > 0f; i -= Time.deltaTime * 9)
            {
                float _xyz = Mathf.Max(0f, i);
                float _LocalY = 1 - _xyz * 2;
                m_TypeDWList.transform.localScale = new Vector3(1f, _xyz, 1f);
                m_TypeDWArrow.transform.localScale = new Vector3(1f, _LocalY, 1f);
                yield return new WaitForEndOfFrame();

            }

            m_TypeDWList.transform.localScale = new Vector3(1f, 0f, 1f);
            m_TypeDWArrow.transform.localScale = new Vector3(1f, 1f, 1f);
            m_TypeDWList.SetActive(false);

            m_DWlist = DWList.Close;
        }
    }








}
