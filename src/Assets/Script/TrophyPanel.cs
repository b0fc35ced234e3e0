/*
 * Creates one TrophyButt per NewAtvice.Trophy entry on Start, with the template as row 0 and
 * clones stacked rowHeight lower each. Refresh runs Setup again with the start offset; start stays
 * 0 within this class, so row i shows trophy i. Disabling hides any tooltip and calls
 * NewAtvice.CheckAtvice. Start needs at least one trophy.
 */
using UnityEngine;
using ZallaDexLogin;

public class TrophyPanel : MBehaviour {
	public TrophyButt button;
	TrophyButt[] buttons;
	
	public UIPanel myPanel;
	public Transform panelTrans;
	int start = 0;
	int buttonCount = 0;
	public float rowHeight = 60;
	public static bool alerted = false;
	
	void Start () {
		buttonCount = NewAtvice.Trophy.Length;
		buttons = new TrophyButt[NewAtvice.Trophy.Length];
		
		
		buttons [0] = button;
		buttons[0].Setup(0);
		
		for (int i=1; i<buttons.Length; i++) {
			buttons [i] = GameObject.Instantiate (button);
			buttons [i].transform.parent = button.transform.parent;
			buttons [i].transform.localScale = button.transform.localScale;
			buttons [i].transform.localPosition = button.transform.localPosition + Vector3.up * rowHeight * (-i);
			buttons[i].Setup(start+i);
		}
	}
	
	
	public void Refresh(){
		for(int i=0; i<buttons.Length;i++){
			buttons[i].Setup (start+i);
		}
	}
	
	
	void OnDisable(){
		UITooltip.Hide ();
		NewAtvice.CheckAtvice ();
	}
}
