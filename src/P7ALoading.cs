/*
 * Start loads the save, applies the volume and logs in under the saved name, or m_PlayerName when
 * that is empty. On a login error the network is marked off and Main loads at once. Otherwise the
 * server's stats, id and nick are stored and the language text is requested, and Main loads
 * whether or not that text arrives.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using SimpleJSON;
using ZallaDexLogin;

// the script of the "loading" scene: loads the save, logs in, then starts the "Main" scene's game and the HUD
public class P7ALoading : MonoBehaviour
{
	public string m_PlayerName;

	void Start()
	{
		P7ASave.load();
		SystemSettings.SoundSettings.updateVolume();
		if (string.IsNullOrEmpty(P7ASave.instance.playerName))
			P7ASave.instance.playerName = m_PlayerName;
		GameServer.Login(P7ASave.instance.playerName, OnLogin);
	}

	void OnLogin(string error, JSONClass stats)
	{
		if (error != null)
		{
			GameStates.m_Network = GameStates.Network.Off;
			StartCoroutine(LoadMain());
			return;
		}
		GameStates.m_Network = GameStates.Network.On;
		P7ASave.UpdateStats(stats);
		P7ASave.instance.FetchItem();
		P7ASave.instance.playerID = GameServer.playerInfo.id.ToString();
		P7ASave.instance.playerName = GameServer.playerInfo.nick;
		GameServer.SetLang(SystemSettings.SettingData.instance.language);
		GameServer.getLanguage(OnLanguageLoaded);
	}

	void OnLanguageLoaded(string error, string message)
	{
		if (error == null)
			TextLocalization.Language.appendLanguage(message);
		StartCoroutine(LoadMain());
	}

	IEnumerator LoadMain()
	{
		SceneManager.LoadScene("Main", LoadSceneMode.Additive);
		// Waiting one frame lets the additive Main scene finish loading, so FindObjectOfType can
		// find its GameControl.
		yield return null;
		FindObjectOfType<GameControl>().Init();
		P7AHUD.instance.Init();
	}
}
