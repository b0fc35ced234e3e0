/*
 * Static show and hide for one overlay, which hides itself as it wakes; the last instance to wake
 * is the one switched.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

	static Loading instance;
	void Awake(){
		instance = this;
		gameObject.SetActive(false);
	}

	public static void Show(bool value = true){
		instance.gameObject.SetActive(true);
	}

	public static void Hide(){
		instance.gameObject.SetActive(false);
	}
}
