/*
 * One selectable title entry. Setup shows the title sprite with its background from
 * MjConfig.Instance.titleBack, stores the title as the key and sets the selection frame. Init must
 * be called before clicks register. A click passes the key to d_OnItemClick if a listener is
 * attached; before Setup, that key is still unset.
 */
using UnityEngine;
using System;

public class TitleItem : MonoBehaviour {

    public UISprite m_TitleBack;
    public UISprite m_TitleWord1;
    public UISprite m_TitleWord2;
    public UISprite m_TitleWord3;

    public GameObject m_SelectFrame;

    public string m_Key;

    public Action<string> d_OnItemClick;

    public void Init()
    {
        
        UIEventListener.Get(gameObject).onClick = OnItemClick;
    }

    public void Setup(string title, bool i_IsSelect)
    {
        m_TitleBack.spriteName = MjConfig.Instance.titleBack[title];
        m_TitleWord1.spriteName = title;

        m_SelectFrame.SetActive(i_IsSelect);

        m_Key = title;
    }

    public void SetSelect( bool i_IsSelect)
    {
        m_SelectFrame.SetActive(i_IsSelect);
    }

    void OnItemClick(GameObject i_Go)
    {
        if (d_OnItemClick != null)
        {
            d_OnItemClick(m_Key);
        }
    }
    public string GetKeyText()
    {
        return m_Key;
    }
}
