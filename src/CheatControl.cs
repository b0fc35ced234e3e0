/*
 * CheatButton forwards clicks to the CheatControl singleton, a sub-panel with three tabs of cheat
 * items indexed by P7ASave.CheatType. SelectPanel fills up to eight buttons from itemList and
 * renames each button's GameObject to its item id, which every later branch compares against.
 * SelectSkill shows the item's text and server stock, and enables Use only when stock is positive
 * and the effect is not already active. Use asks the server to consume one item. OnItemUsed then
 * applies the effect and records it in static flags that last until Reset.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class CheatButton : MBehaviour
{
    public UISprite back;
    public UISprite sprite;
    public UISprite activated;

    void OnClick()
    {
        MasterAudio.PlaySoundAndForget("Click");
        CheatControl.Instance.SelectSkill(this);
    }
}

public class CheatControl : SubPanelControl
{
    /// <summary>
    /// SelectPanel indexes all eight slots, so the array needs eight entries; a row longer than
    /// eight would be cut off.
    /// </summary>
    public CheatButton[] buttons = new CheatButton[8];
    public UILabel descrption;
    public UILabel qty;
    public UISprite useButton;
    public UILabel buttonText;
    CheatButton lastbutton;
    int idx;
    /// <summary>
    /// Rows must follow the integer values of P7ASave.CheatType, because itemList, ON and OFF are
    /// all indexed by idx. Item ids double as sprite names, localization keys and pooled GFX names.
    /// </summary>
    string[][] itemList = new string[3][]
    {
        new string[] {"SPY001", "SPY002", "SPY003", "SPY004", "SPY005", "SPY006"},
        new string[] {"DR001", "DR002", "DR003", "DR004", "DR005"},
        new string[] {"SP001", "SP002", "SP003", "SP004", "SP005"},
    };
    string[] ON = new string[3] { "SeeBtn_On", "DrawBtn_On", "SpecBtn_On" };
    string[] OFF = new string[3] { "SeeBtn_Off", "DrawBtn_Off", "SpecBtn_Off" };

	public static CheatControl Instance = null;

	void Awake () {
		Instance = this;
		// Registers a pooled GFX per item id, so PlayGFXNoSound can later spawn the effect named
		// after the used item.
		foreach(string itemname in itemList[(int)P7ASave.CheatType.PeekingCheat])
		{
			ObjectPool.instance.RegisterObj<GFX>(itemname, "GFX/");
		}

		foreach(string itemname in itemList[(int)P7ASave.CheatType.PickingCheat])
		{
			ObjectPool.instance.RegisterObj<GFX>(itemname, "GFX/");
		}

		foreach(string itemname in itemList[(int)P7ASave.CheatType.SpecialCheat])
		{
			ObjectPool.instance.RegisterObj<GFX>(itemname, "GFX/");
		}
	}

    /// <summary>
    /// Static cheat state outlives this panel until Reset. cheatDraw holds at most one pending draw
    /// cheat.
    /// </summary>
    public static CheatDraw cheatDraw = CheatDraw.none;
    /// <summary>
    /// Stays true after a flower draw, so SelectSkill keeps DR005 disabled until Reset.
    /// </summary>
    private static bool flowerDrawn = false;
    bool[] availableSuit;
    int[] reservableTile;

    public static void Reset()
    {
        cheatDraw = CheatDraw.none;
        flowerDrawn = false;
        ShowDanger = false;
        SureWin = false;
        CannotLose = false;
        ChowAll = false;
    }
    
    void OnEnable()
    {
		// Recomputes which suits can be reserved each time the panel opens; SelectSkill and
		// OnItemUsed read these arrays.
		MjGameControl.CheckSuit(out availableSuit, out reservableTile);
		
        // On first enable, SubPanelControl.Start selects tab 0 after this runs. Only later
        // openings reselect the current tab, which refreshes the activated markers.
        if (opened)
        {
            SelectPanel(idx);
        }
        else
        {
            opened = true;
        }
    }
    
    private bool opened = false;

    public void Use()
    {
        if (lastbutton == null)
            return;

        Loading.Show();
        // The effect is applied only in OnItemUsed, after the server answers.
        ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.use, lastbutton.name, 1), OnItemUsed);
    }

    void OnItemUsed(string error, string message)
    {
        Loading.Hide();

        // On a server error the panel stays open, and no effect or flag changes.
        if (error != null)
        {
            return;
        }

        if (idx == (int)P7ASave.CheatType.PeekingCheat)
        {
            if (lastbutton.name == "SPY001")
            {
                // SPY001 to SPY003 call Spy on players 1 to 3 with 8, 4 and 2. SPY004 to SPY006
                // pick one of those players, since integer Random.Range excludes its upper bound
                // 4.
                for (int i = 1; i < 4; i++)
                {
                    MjGameControl.instance.players[i].Spy(8);
                }
            }
            else if (lastbutton.name == "SPY002")
            {
                for (int i = 1; i < 4; i++)
                {
                    MjGameControl.instance.players[i].Spy(4);
                }
            }
            else if (lastbutton.name == "SPY003")
            {
                for (int i = 1; i < 4; i++)
                {
                    MjGameControl.instance.players[i].Spy(2);
                }
            }
            else if (lastbutton.name == "SPY004")
            {
                MjGameControl.instance.players[UnityEngine.Random.Range(1, 4)].Spy(-1);
            }
            else if (lastbutton.name == "SPY005")
            {
                MjGameControl.instance.players[UnityEngine.Random.Range(1, 4)].Spy(12);
            }
            else if (lastbutton.name == "SPY006")
            {
                MjGameControl.instance.players[UnityEngine.Random.Range(1, 4)].Spy(6);
            }
        }
        else if (idx == (int)P7ASave.CheatType.PickingCheat)
        {
            // Each draw cheat sets cheatDraw and reserves the tile CheckSuit found for its suit;
            // reservableTile indices 0 to 4 match DR001 to DR005.
            if (lastbutton.name == "DR001")
            {
                cheatDraw = CheatDraw.character;
                MjGameControl.ReserveTile(reservableTile[0]);
            }
            else if (lastbutton.name == "DR002")
            {
                cheatDraw = CheatDraw.circle;
                MjGameControl.ReserveTile(reservableTile[1]);
            }
            else if (lastbutton.name == "DR003")
            {
                cheatDraw = CheatDraw.bamboo;
                MjGameControl.ReserveTile(reservableTile[2]);
            }
            else if (lastbutton.name == "DR004")
            {
                cheatDraw = CheatDraw.wind;
                MjGameControl.ReserveTile(reservableTile[3]);
            }
            else
            {
                // Any other name, which in this row means DR005, takes the flower branch and also
                // sets flowerDrawn.
                cheatDraw = CheatDraw.flower;
                MjGameControl.ReserveTile(reservableTile[4]);
                flowerDrawn = true;
            }
        }
        else if (idx == (int)P7ASave.CheatType.SpecialCheat)
        {
            // SP001, SP002, SP003 and SP005 set static flags that SelectPanel later shows as
            // activated. SP004 acts once and keeps no flag.
            if (lastbutton.name == "SP001")
            {
                ShowDanger = true;
                MjGameControl.instance.players[0].ShowLosingTiles();
            }
            else if (lastbutton.name == "SP002")
            {
                CannotLose = true;
            }
            else if (lastbutton.name == "SP003")
            {
                SureWin = true;
            }
            else if (lastbutton.name == "SP004")
            {
                MjGameControl.instance.players[0].SwapDraw();
            }
            else if (lastbutton.name == "SP005")
            {
                ChowAll = true;
            }
        }

        // Plays the GFX registered in Awake under the item id, shows the in-game cheat button
        // again and hides this panel.
        MjGameControl.instance.players[0].PlayGFXNoSound(lastbutton.name);
        MjGameControl.instance.cheatButton.SetActive(true);
        SetActive(false);
    }

    public static bool ShowDanger = false;
    public static bool SureWin = false;
    public static bool CannotLose = false;
    public static bool ChowAll = false;

    public void SelectSkill(CheatButton skill)
    {
        if (lastbutton == skill)
        {
            return;
        }

        if (lastbutton != null)
        {
            lastbutton.back.spriteName = OFF[idx];
        }
        lastbutton = skill;

        descrption.text = TextLocalization.Language.text(skill.name) + '\n' + TextLocalization.Language.text(skill.name + "Des");
        skill.back.spriteName = ON[idx];
        useButton.SetActive(true);

        // A missing entry or zero stock greys Use and disables its collider so it cannot be
        // clicked.
        if ((ZallaDexLogin.GameServer.ItemList[skill.name] == null) ||
            (ZallaDexLogin.GameServer.ItemList[skill.name].AsInt <= 0))
        {
            qty.text = TextLocalization.Language.text("qty") + "0";
            useButton.collider.enabled = false;
            useButton.color = Color.grey;
            buttonText.color = Color.grey;
        }
        else
        {
            qty.text = TextLocalization.Language.text("qty") + (string)ZallaDexLogin.GameServer.ItemList[skill.name];

            // cond true means the item is owned but cannot be used now; the peeking tab never sets
            // it.
            bool cond = false;

            if (idx == (int)P7ASave.CheatType.PickingCheat)
            {
                // Disabled if any draw cheat is pending, if the flower was already drawn (for
                // DR005), or if this button's suit is unavailable. For example, availableSuit[1]
                // false with DR002 makes the inner OR false, so cond is true.
                cond = cheatDraw != CheatDraw.none || 
                    (flowerDrawn && skill.name == "DR005") ||
                    !((availableSuit[0] && skill.name == "DR001") ||
                        (availableSuit[1] && skill.name == "DR002") ||
                        (availableSuit[2] && skill.name == "DR003") ||
                        (availableSuit[3] && skill.name == "DR004") ||
                        (availableSuit[4] && skill.name == "DR005"));
            }
            else if (idx == (int)P7ASave.CheatType.SpecialCheat)
            {
                // A special cheat is disabled once its flag is set; SP004 has no flag and stays
                // usable while stocked.
                cond = (ShowDanger && skill.name == "SP001") || (SureWin && skill.name == "SP003") ||
                    (CannotLose && skill.name == "SP002") || (ChowAll && skill.name == "SP005");
            }

            useButton.collider.enabled = !cond;
            useButton.color = !cond ? Color.white : Color.grey;
            buttonText.color = !cond ? Color.white : Color.grey;
        }
    }

    /// <summary>
    /// Shows this tab's items in the first slots and hides the rest. Every back is reset to OFF,
    /// and items whose effect is already in force are marked activated.
    /// </summary>
    public override void SelectPanel(int _idx)
    { 
        idx = _idx;
      
        for (int i = 0; i < 8; i++)
        {
            if (i >= itemList[_idx].Length)
            {
                buttons[i].SetActive(false);
            }
            else
            {
                buttons[i].SetActive(true);
                buttons[i].sprite.spriteName = itemList[_idx][i];
                buttons[i].back.spriteName = OFF[_idx];
                buttons[i].name = itemList[_idx][i];

                if (idx == (int)P7ASave.CheatType.PickingCheat)
                {
                    if (buttons[i].name == "DR001")
                    {
                        buttons[i].activated.enabled = cheatDraw == CheatDraw.character;
                    }
                    else if (buttons[i].name == "DR002")
                    {
                        buttons[i].activated.enabled = cheatDraw == CheatDraw.circle;
                    }
                    else if (buttons[i].name == "DR003")
                    {
                        buttons[i].activated.enabled = cheatDraw == CheatDraw.bamboo;
                    }
                    else if (buttons[i].name == "DR004")
                    {
                        buttons[i].activated.enabled = cheatDraw == CheatDraw.wind;
                    }
                    else if (buttons[i].name == "DR005")
                    {
                        buttons[i].activated.enabled = cheatDraw == CheatDraw.flower;
                    }
                    else
                    {
                        buttons[i].activated.enabled = false;
                    }
                }
                else if (idx == (int)P7ASave.CheatType.SpecialCheat)
                {
                    if (buttons[i].name == "SP001")
                    {
                        buttons[i].activated.enabled = ShowDanger;
                    }
                    else if (buttons[i].name == "SP002")
                    {
                        buttons[i].activated.enabled = CannotLose;
                    }
                    else if (buttons[i].name == "SP003")
                    {
                        buttons[i].activated.enabled = SureWin;
                    }
                    else if (buttons[i].name == "SP005")
                    {
                        buttons[i].activated.enabled = ChowAll;
                    }
                    else
                    {
                        buttons[i].activated.enabled = false;
                    }
                }
                else
                {
                    buttons[i].activated.enabled = false;
                }
            }
        }

        // lastbutton is cleared before Clear runs, so Clear only blanks the labels and hides Use;
        // the loop above already reset the backs.
        lastbutton = null; Clear();
    }

    private void Clear()
    {
        if (lastbutton != null)
        {
            lastbutton.back.spriteName = OFF[idx];
        }
        lastbutton = null; descrption.text = ""; qty.text = ""; useButton.SetActive(false);
    }
}
