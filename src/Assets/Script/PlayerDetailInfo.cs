/*
 * Drives a player detail panel. On Start, Init attaches a click handler to each of the eight
 * button objects through NGUI's UIEventListener. The public setters copy the values that callers
 * pass into the matching labels, sprites and head texture. The panel keeps no data of its own, so
 * whatever a caller last passed stays on screen. Each click handler writes a log line that names
 * its button.
 */
using UnityEngine;

public class PlayerDetailInfo : MonoBehaviour {

	public enum Style{
		Android,IOS
	}

	public Style m_Style;
	
	public GameObject m_HeadButton;
	public GameObject m_TitleButton;
	
	public UISprite m_TitleBack;
	public UISprite m_TitleWord;
	public UILabel m_UIDText;
	
	public GameObject m_PrintButton;
	
	public UILabel m_MCodeText;
	public UILabel m_MailText;
	public UILabel m_PassText;
	public UILabel m_GPText;
	public UILabel m_FBText;
	
	public GameObject m_MCodeButton;
	public GameObject m_MailButton;
	public GameObject m_PassButton;
	public GameObject m_GPButton;
	public GameObject m_FBButton;
	
	public UILabel m_MailBtnText;
	public UILabel m_GPBtnText;
	public UILabel m_FBBtnText;
	
	void Start () {
		Init();
	}
	
	
	/// <summary>
	/// Each assignment uses =, so it replaces any handler already on that listener. Calling Init
	/// again after Start still leaves one handler per button. Every button field must be assigned,
	/// because UIEventListener.Get needs an existing GameObject.
	/// </summary>
	public void Init()
	{
		UIEventListener.Get(m_HeadButton).onClick = OnHeadClick;
        UIEventListener.Get(m_TitleButton).onClick = OnTitleClick;
        UIEventListener.Get(m_PrintButton).onClick = OnPrintClick;
        UIEventListener.Get(m_MCodeButton).onClick = OnMCodeClick;
        UIEventListener.Get(m_MailButton).onClick = OnMailClick;
        UIEventListener.Get(m_PassButton).onClick = OnPassClick;
        UIEventListener.Get(m_GPButton).onClick = OnGPClick;
        UIEventListener.Get(m_FBButton).onClick = OnFBClick;
	}
	/// <summary>
	/// The head button must carry a UITexture component; otherwise GetComponent returns null and
	/// the next line throws.
	/// </summary>
	public void SetHeadTexture(Texture i_texture)
	{
		UITexture _point = m_HeadButton.GetComponent<UITexture>();
		_point.mainTexture = i_texture;
	}
	/// <summary>
	/// Both arguments are sprite names. The first goes to the word sprite and the second to the
	/// background, which is the reverse of the argument order in PlayerLobbyInfo.SetTitle.
	/// </summary>
	public void SetTitle(string i_word,string i_back)
	{
		m_TitleWord.spriteName = i_word;
		m_TitleBack.spriteName = i_back;
	}
	
	
	public void SetUID(string i_uid)
	{
		m_UIDText.text = i_uid;
	}
	
	/// <summary>
	/// These setters write the text unchanged, so any formatting or masking must be done by the
	/// caller before the call.
	/// </summary>
	public void SetMCodeText(string i_code)
	{
		m_MCodeText.text = i_code;
	}
	public void SetMailText(string i_mail)
	{
		m_MailText.text = i_mail;
	}
	public void SetPassText(string i_password)
	{
		m_PassText.text = i_password;
	}
	public void SetGPState(string i_state)
	{
		m_GPText.text = i_state;
	}
	public void SetFBState(string i_state)
	{
		m_FBText.text = i_state;
	}
	/// <summary>
	/// These three set the caption of a button, not the status label, so SetGPBtnText changes
	/// m_GPBtnText while SetGPState changes m_GPText.
	/// </summary>
	public void SetMailBtnText(string i_state)
	{
		m_MailBtnText.text = i_state;
	}
	public void SetGPBtnText(string i_state)
	{
		m_GPBtnText.text = i_state;
	}
	public void SetFBBtnText(string i_state)
	{
		m_FBBtnText.text = i_state;
	}
	
	void OnHeadClick(GameObject i_Go)
	{
		Debug.Log("PlayerDetailInfo OnHeadClick");
	}
	void OnTitleClick(GameObject i_Go)
	{
		Debug.Log("PlayerDetailInfo OnTitleClick");
	}
	void OnPrintClick(GameObject i_Go)
	{
		Debug.Log("PlayerDetailInfo OnPrintClick");
	}

	void OnMCodeClick(GameObject i_Go)
	{
		Debug.Log("PlayerDetailInfo OnMCodeClick");
	}
	void OnMailClick(GameObject i_Go)
	{
		Debug.Log("PlayerDetailInfo OnMailClick");
	}
	void OnPassClick(GameObject i_Go)
	{
		Debug.Log("PlayerDetailInfo OnPassClick");
	}
	void OnGPClick(GameObject i_Go)
	{
		Debug.Log("PlayerDetailInfo OnGPClick");
	}
	void OnFBClick(GameObject i_Go)
	{
		Debug.Log("PlayerDetailInfo OnFBClick");
	}
}
