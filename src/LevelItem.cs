/*
 * Switches a level entry between locked and unlocked by tinting its lock sprites gray or white and
 * disabling or enabling the button's collider; Open and Close show or hide the whole object.
 */
using UnityEngine;

public class LevelItem : MonoBehaviour {
	public int m_Number;
	public UILabel		m_Title;
	public UILabel		m_Txt;
	public UISprite		m_Btn;
	public UISprite[]	m_LockObj;
	
	public void Lock() {
		for(int i=0;i<m_LockObj.Length;i++) {
			NguiUtil.SetColor(m_LockObj,Color.gray);
		}
		m_Btn.GetComponent<BoxCollider>().enabled = false;
	}
	
	public void UnLock() {
		for(int i=0;i<m_LockObj.Length;i++) {
			NguiUtil.SetColor(m_LockObj,Color.white);
		}
		m_Btn.GetComponent<BoxCollider>().enabled = true;
	}
	
	public void Close() {
		this.gameObject.SetActive(false);
	}
	
	public void Open() {
		this.gameObject.SetActive(true);	
	}
}
