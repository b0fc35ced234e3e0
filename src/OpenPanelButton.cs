/*
 * Open shows the given panel by activating its game object.
 */
using UnityEngine;

public class OpenPanelButton : MonoBehaviour {

	public static void Open(GameObject panel){
		panel.SetActive(true);
	}
}
