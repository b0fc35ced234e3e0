/*
 * Shows a player's lobby summary: head picture, name, level, a title built from a background and
 * up to three word sprites, and coin and stone counts. Callers push values through the setters,
 * and Start wires a click on the head button to a handler that writes a log line.
 */
using UnityEngine;

public class PlayerLobbyInfo : MonoBehaviour {

    public GameObject m_HeadButton;

    public UILabel m_PlayerName;
    public UILabel m_LevelValue;

    public UISprite m_TitleBack;
    public UISprite m_TitleWord1;
    public UISprite m_TitleWord2;
    public UISprite m_TitleWord3;

    public UILabel m_CoinValue;
    public UILabel m_StoneValue;

    void Start()
    {
        Init();
    }


    /// <summary>
    /// The handler is assigned with =, so repeated calls replace it rather than add another.
    /// </summary>
    public void Init()
    {
        UIEventListener.Get(m_HeadButton).onClick = OnHeadClick;

        
    }
    public void SetHeadTexture(Texture i_texture)
    {
        UITexture _point = m_HeadButton.GetComponent<UITexture>();
        _point.mainTexture = i_texture;
    }
    public void SetPlayName(string i_name)
    {
        m_PlayerName.text = i_name;
    }

    /// <summary>
    /// The integer is shown with plain ToString, so 1500 appears as "1500" without digit grouping.
    /// </summary>
    public void SetLevelValue(int i_value)
    {
        m_LevelValue.text = i_value.ToString();
    }
    /// <summary>
    /// Each word sprite is handled on its own. The literal text "null", not a null reference, hides
    /// that sprite; any other value shows the sprite and uses the value as its sprite name. For
    /// example, ("back1", "w1", "null", "null") shows only the first word.
    /// </summary>
    public void SetTitle(string i_back,string i_word1,string i_word2,string i_word3)
    {
        m_TitleBack.spriteName = i_back;

        if (i_word1 == "null") 
        {
            m_TitleWord1.gameObject.SetActive(false);
        }
        else 
        {
            m_TitleWord1.gameObject.SetActive(true);
            m_TitleWord1.spriteName = i_word1;
        }
        if (i_word2 == "null") 
        {
            m_TitleWord2.gameObject.SetActive(false);
        }
        else 
        {
            m_TitleWord2.gameObject.SetActive(true);
            m_TitleWord2.spriteName = i_word2;
        }
        if (i_word3 == "null") 
        {
            m_TitleWord3.gameObject.SetActive(false);
        }
        else 
        {
            m_TitleWord3.gameObject.SetActive(true);
            m_TitleWord3.spriteName = i_word3;
        }
    }

    public void SetCoinValue(int i_value)
    {
        m_CoinValue.text = i_value.ToString();
    }
    public void SetStoneValue(int i_value)
    {
        m_StoneValue.text = i_value.ToString();
    }


    void OnHeadClick(GameObject i_Go)
    {
        Debug.Log("P5UI_120Lobby OnHeadClick");
    }
    
}
