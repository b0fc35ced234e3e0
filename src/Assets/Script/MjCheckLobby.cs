/*
 * Calls MjHUD.inLobby with false on enable and with true on disable.
 */
using UnityEngine;

public class MjCheckLobby : MonoBehaviour {

	void OnEnable () {
		MjHUD.inLobby (false);	
	}

	void OnDisable () {
		MjHUD.inLobby (true);	
	}
}
