/*
 * Shows the friend list through the buttons array in a clipped panel, sliding the list one friend
 * at a time as the panel is dragged. Past y 170 it moves down one friend; below y 50 it moves back
 * up, unless it is already at the top. Each slide refills the buttons and shifts the panel 90 one
 * way and its clip offset 90 the other. With no friends, the scroll view is hidden and the empty
 * message shown.
 */
using UnityEngine;
using ZallaDexLogin;

public class ExistFriendPanel : MonoBehaviour {
	
	public static GameObject SendMail;
	public GameObject m_SendMailPanel;
	void Awake(){
		SendMail = m_SendMailPanel;
	}

	void OnEnable(){
		OpenScrollView(GameServer.FriendList.Length>0);
	}

	public UIPanel myPanel;
	public Transform panelTrans;
	int start = 0;

	public GameObject m_DataScrollView;
	public GameObject m_emptyDataMessage;
	public FriendButt[] buttons = new FriendButt[6];

	bool m_IsHaveData = false;

	void Update(){
		if(!m_IsHaveData)
			return;

		if (panelTrans.localPosition.y > 170) {
			flipDown ();
		}else if(panelTrans.localPosition.y < 50 && start>0){
			flipUp ();
		}
	}
	
	void flipDown(){
		// With 8 friends and six buttons, start stops at 2, which shows friends 2 to 7.
		if (start +6 >= GameServer.FriendList.Length)
						return;
		start++;
		SetDataToButton ();
		panelTrans.localPosition -= new Vector3 (0, 90, 0);
		myPanel.clipOffset += new Vector2(0,90);
	}
	
	void flipUp(){
		start--;
		SetDataToButton ();
		panelTrans.localPosition += new Vector3 (0, 90, 0);
		myPanel.clipOffset -= new Vector2(0,90);
	}

	private void SetDataToButton(){
		for(int i=0;i<buttons.Length;i++){
			if(start+i < GameServer.FriendList.Length){
				Friend friend = GameServer.FriendList[start+i];
				buttons[i].Setup(friend,FriendPanelType.Existing);
			}else{
				buttons[i].disable();
			}
		}
	}

	public void OnDataModify(){
		OpenScrollView(GameServer.FriendList.Length>0);
	}

	private void OpenScrollView(bool iOpen){
		if(iOpen){
			m_IsHaveData = true;
			m_DataScrollView.SetActive(true);
			m_emptyDataMessage.SetActive(false);
			start = 0;
			SetDataToButton ();
			panelTrans.localPosition = new Vector3 (0, 0, 0);
			myPanel.clipOffset = new Vector2(0,0);
		}else{
			m_IsHaveData = false;
			m_DataScrollView.SetActive(false);
			m_emptyDataMessage.SetActive(true);
		}
	}
}
