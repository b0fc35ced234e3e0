/*
 * A covering screen shown while any caller's id is waiting. Show adds an id and shows the screen;
 * Hide removes one and hides the screen only when no ids remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadScreen : MonoBehaviour {

	public static LoadScreen instance;
	HashSet<int> m_Waits = new HashSet<int>();

	void Awake(){
		instance = this;
		gameObject.SetActive(false);
	}

	public static void Show(int value){
		instance.m_Waits.Add(value);
		instance.gameObject.SetActive(true);
	}

	public void Hide(int value){
		m_Waits.Remove(value);
		gameObject.SetActive(m_Waits.Count > 0);
	}
}
