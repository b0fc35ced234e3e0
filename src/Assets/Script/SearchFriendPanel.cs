/*
 * Shows friend search results from GameServer.FriendSearched in six reused FriendButt rows.
 * OnSearchButtonClick sends the input text as a search query. The reply either opens the list at
 * the top or shows the empty message. Enabling the panel or calling OnDataModify always shows the
 * empty message until the next search. Scrolling flips one entry per 90-unit step.
 */
using UnityEngine;
using ZallaDexLogin;

public class SearchFriendPanel : MonoBehaviour {

	void OnEnable(){
		OpenScrollView(false);
	}

	public UIPanel myPanel;
	public Transform panelTrans;
	int start = 0;
	public UIInput m_SearchInput;
	public GameObject m_DataScrollView;
	public GameObject m_emptyDataMessage;
	public FriendButt[] buttons = new FriendButt[6];
	
	void Update(){
		// This runs whether or not results are shown; flipDown's guard and the start > 0 test keep
		// start in range.
		if (panelTrans.localPosition.y > 170) {
			flipDown ();
		}else if(panelTrans.localPosition.y < 50 && start>0){
			flipUp ();
		}
	}
	
	void flipDown(){
		// With 10 results, start can reach 4, where rows show entries 4 to 9.
		if (start +6 >= GameServer.FriendSearched.Length)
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

	public void OnSearchButtonClick(){
		string message = m_SearchInput.value;
		Loading.Show(false);
		GameServer.friendQuery(FriendAction.search,message,OnSearchFinish);
	}

	private void OnSearchFinish(string error, string message){
		Loading.Hide ();
		// A failed query shows the empty message, the same as an empty result.
		if(error==null){
			OpenScrollView(GameServer.FriendSearched.Length>0);
		}else{
			OpenScrollView(false);
		}
	}

	private void SetDataToButton(){
		for(int i=0;i<buttons.Length;i++){
			if(start+i < GameServer.FriendSearched.Length){
				Friend friend = GameServer.FriendSearched[start+i];
				buttons[i].Setup(friend,FriendPanelType.Search);
			}else{
				buttons[i].disable();
			}
		}
	}
	
	public void OnDataModify(){
		OpenScrollView(false);
	}

	private void OpenScrollView(bool iOpen){
		if(iOpen){
			m_DataScrollView.SetActive(true);
			m_emptyDataMessage.SetActive(false);
			start = 0;
			SetDataToButton ();
			panelTrans.localPosition = new Vector3 (0, 0, 0);
			myPanel.clipOffset = new Vector2(0,0);
		}else{
			m_DataScrollView.SetActive(false);
			m_emptyDataMessage.SetActive(true);
		}
	}
}
