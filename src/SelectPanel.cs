/*
 * Mode-select panel for the ranked move and special modes, with a texture choice. Open resets the
 * toggles and texture index and shows lock overlays based on unlock flags and play count. Each
 * mode button sets GameStates.m_Mode and loads the game with the chosen texture; after 0.5 s it
 * starts the game and hides the panel. Closing sets the mode to No and returns to the lobby.
 */
using System.Collections;
using UnityEngine;
using DarkTonic.MasterAudio;
using ZallaDexAds;

public class SelectPanel : MonoBehaviour
{
    public GameObject m_RMBtn;
    public GameObject m_RSBtn;
    public UISprite m_CloseBtn;
    public UIToggle m_NoneToggle;
    public UIToggle m_LokkiToggle;
    public UIToggle m_SheepToggle;
    
    public GameObject m_LokkiLock;
    public GameObject m_SheepLock;
    public GameObject m_MoveModeLock;
    public GameObject m_SpecialModeLock;
    
    int m_isTexture;
    

	void Start ()
    {
        // The close button uses onPress so it can show a pressed sprite on press and act on
        // release.
        UIEventListener.Get(m_CloseBtn.gameObject).onPress = OnClose;
        UIEventListener.Get(m_RMBtn).onClick = OnLoadRM;
        UIEventListener.Get(m_RSBtn).onClick = OnLoadRS;
	}

    void OnClose (GameObject go, bool state)
    {
        if(state)
        {
            m_CloseBtn.spriteName = "CircleBtnS";
        }
        else
        {
            m_CloseBtn.spriteName = "CircleBtn";
            MasterAudio.PlaySoundAndForget("Click");
            GameStates.m_Mode = GameStates.GameMode.No;
            P7AHUD.instance.LobbyOnOff(true);
            this.gameObject.SetActive(false);
        }
	}
    
    void OnLoadRM(GameObject go)
    {
        // The play-count gates (15 for RankMove, 20 for Special) match the lock overlays set in
        // Open. A tap on a locked mode does nothing.
        if(P7ASave.instance.PlayCount < 15) return;
        MasterAudio.PlaySoundAndForget("Get");
        Loading.Show(true);
        GameStates.m_Mode = GameStates.GameMode.RankMove;
        AdsController.SyviRixShowADS(false, false, false);
        GameControl.instance.LoadGame(0, m_isTexture);
        StartCoroutine(WaitTimeSelect(0.5f));
    }

    void OnLoadRS(GameObject go)
    {
        if(P7ASave.instance.PlayCount < 20) return;
        MasterAudio.PlaySoundAndForget("Get");
        Loading.Show(true);
        GameStates.m_Mode = GameStates.GameMode.Special;
        AdsController.SyviRixShowADS(false, false, false);
        GameControl.instance.LoadGame(0, m_isTexture);
        StartCoroutine(WaitTimeSelect(0.5f));
    }
    
    public void Open()
    {
        this.m_NoneToggle.Set(true);
        this.m_LokkiToggle.Set(false);
        this.m_SheepToggle.Set(false);

        // The Lokki and Sheep toggles show only when UnlockBoot reports them unlocked; otherwise
        // their lock overlays show.
        this.m_LokkiToggle.SetActive(UnlockBoot.m_LokkiUnLock);
        this.m_SheepToggle.SetActive(UnlockBoot.m_SheepUnLock);
        this.m_LokkiLock.SetActive(!UnlockBoot.m_LokkiUnLock);
        this.m_SheepLock.SetActive(!UnlockBoot.m_SheepUnLock);
        
        if(P7ASave.instance.PlayCount >= 15)
            this.m_MoveModeLock.SetActive(false);
        else
            this.m_MoveModeLock.SetActive(true);
        
        if(P7ASave.instance.PlayCount >= 20)
            this.m_SpecialModeLock.SetActive(false);
        else
            this.m_SpecialModeLock.SetActive(true);

        // The texture index goes back to 0 while the None toggle is selected. SetTexture0 to
        // SetTexture2 change it before a mode button passes it to LoadGame.
        m_isTexture = 0;
		this.gameObject.SetActive(true);
		Loading.Hide();
    }
    
    IEnumerator WaitTimeSelect(float v)
    {
        yield return new WaitForSeconds(v);
        GameControl.instance.StartGame();
        this.gameObject.SetActive(false);
        Loading.Hide();
    }

    public void SetTexture0()
    {
        MasterAudio.PlaySoundAndForget("Click");
        m_isTexture = 0;
    }
    public void SetTexture1()
    {
        MasterAudio.PlaySoundAndForget("Click");
        m_isTexture = 1;
    }
    public void SetTexture2()
    {
        MasterAudio.PlaySoundAndForget("Click");
        m_isTexture = 2;
    }
}
