/*
 * One hidden yes/no window reached through the static Create, which sets the message, stores the
 * callback and shows the window. Either button hides the window first and then calls the callback
 * with true or false.
 */
using UnityEngine;

public class ConfirmationWindow : MonoBehaviour {

	public UILabel message;
	public GameObject yesButton;
	public GameObject noButton;

	static ConfirmationWindow instance;
	GenericCallback<bool> m_Callback;

	void Awake(){
		instance = this;
		UIEventListener.Get(yesButton).onClick = delegate { Answer(true); };
		UIEventListener.Get(noButton).onClick = delegate { Answer(false); };
		gameObject.SetActive(false);
	}

	public static void Create(string message, GenericCallback<bool> callback){
		instance.message.text = message;
		instance.m_Callback = callback;
		instance.gameObject.SetActive(true);
	}

	void Answer(bool confirm){
		gameObject.SetActive(false);
		m_Callback(confirm);
	}
}
