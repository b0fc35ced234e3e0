/*
 * Open activates this object's own game object.
 */
using UnityEngine;

public class AdsObj : MonoBehaviour {

	public void Open(){
		gameObject.SetActive(true);
	}
}
