using UnityEngine;

public class MjHUD : MonoBehaviour
{
	public static bool m_InLobby = true;

	// false while a panel covers the lobby
	public static void inLobby(bool value)
	{
		m_InLobby = value;
	}
}
