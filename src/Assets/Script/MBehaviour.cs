/*
 * Lets a behaviour switch its own game object on or off.
 */
using UnityEngine;

public class MBehaviour : MonoBehaviour {

	public void SetActive(bool value){
		gameObject.SetActive(value);
	}
}
