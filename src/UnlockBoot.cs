/*
 * An overlay that points an arrow at a newly unlocked button when play count reaches set values.
 * Init must run before the static UnLock, which uses the instance it sets. CheckUnLockTexture
 * reads two unlock flags and their gem prices from server data and wires each highlight button.
 * Pressing a highlight button reveals the matching button in GameControl's UI and hides the
 * overlay. UnLock does nothing offline. At counts 1, 3, 5, 7 and 10 it shows a notice, leaves only
 * the matching highlight visible and opens the overlay; at 15 to 40 it only shows a notice.
 */
using UnityEngine;

public class UnlockBoot : MonoBehaviour {

	public GameObject m_Arraw;
	/// <summary>
	/// Set true by CheckUnLockTexture when the server lists a positive count of SP001 or SP002;
	/// this class never sets them false.
	/// </summary>
	public static bool m_LokkiUnLock;
	public static bool m_SheepUnLock;
	/// <summary>
	/// Gem price of SP001 and SP002, taken from the exchange-rate entry whose target is that item.
	/// </summary>
	public static int m_LokkiUnLockGem;
	public static int m_SheepUnLockGem;

	public UISprite m_DailyBtn;
	public UISprite m_TrophyBtn;
	public UISprite m_BackItemBtn;
	public UISprite m_EliminateItemBtn;
	public UISprite m_BackLobbyBtn;



	/// <summary>
	/// Set only by Init, not in Awake.
	/// </summary>
	public static UnlockBoot instance = null;
	/// <summary>Initializes this instance.</summary>
	public void Init()
	{
		instance = this;
	}

	/// <summary>Checks the un lock texture.</summary>
	public void CheckUnLockTexture()
	{
		
		// Scans by index, reading each key with getKeyAt and its value by the same index.
		for( int i = 0 ; i<ZallaDexLogin.GameServer.ItemList.Count ; i++)
		{
			if( ZallaDexLogin.GameServer.ItemList.getKeyAt(i).CompareTo("SP001") == 0 && ZallaDexLogin.GameServer.ItemList[i].AsInt > 0 )	
				m_LokkiUnLock = true;
			else if( ZallaDexLogin.GameServer.ItemList.getKeyAt(i).CompareTo("SP002") == 0 && ZallaDexLogin.GameServer.ItemList[i].AsInt > 0)
				m_SheepUnLock = true;

		}

		// If several rates target the same item, the last one read wins.
		for( int i = 0 ; i <  ZallaDexLogin.GameServer.ExchangeRate.Length ; i ++)
		{
			if( ZallaDexLogin.GameServer.ExchangeRate[i].to.CompareTo("SP001") == 0)
			{
				m_LokkiUnLockGem = ZallaDexLogin.GameServer.ExchangeRate[i].pay;
			}
			else if( ZallaDexLogin.GameServer.ExchangeRate[i].to.CompareTo("SP002") == 0)
			{
				m_SheepUnLockGem = ZallaDexLogin.GameServer.ExchangeRate[i].pay;
			}
		}

		// The handlers ignore the state argument, so whichever press event arrives first triggers
		// them.
		UIEventListener.Get(m_DailyBtn.gameObject).onPress = OnDailyCheck;
		UIEventListener.Get(m_TrophyBtn.gameObject).onPress = OnTrophyCheck;
		UIEventListener.Get(m_BackItemBtn.gameObject).onPress = OnBackItemCheck;
		UIEventListener.Get(m_EliminateItemBtn.gameObject).onPress = OnEliminateItemCheck;
		UIEventListener.Get(m_BackLobbyBtn.gameObject).onPress = OnBackLobbyCheck;

	}

	/// <summary>Raises the back lobby check event.</summary>
	/// <param name="go">Go.</param>
	/// <param name="state">If set to <c>true</c> state.</param>
	private void OnBackLobbyCheck( GameObject go , bool state )
	{
		// Returning to the lobby reveals both the lobby and menu buttons.
		GameControl.instance.m_UIControl.m_BackLobbyBtn.SetActive(true);
		GameControl.instance.m_UIControl.m_BackMenuBtn.SetActive(true);
		UnlockBoot.instance.gameObject.SetActive(false);
	}

	/// <summary>Raises the eliminate item check event.</summary>
	/// <param name="go">Go.</param>
	/// <param name="state">If set to <c>true</c> state.</param>
	private void OnEliminateItemCheck( GameObject go , bool state)
	{
		GameControl.instance.m_UIControl.m_EliminateBoxBtn.SetActive(true);
		UnlockBoot.instance.gameObject.SetActive(false);
	}

	/// <summary>Raises the back item check event.</summary>
	/// <param name="go">Go.</param>
	/// <param name="state">If set to <c>true</c> state.</param>
	private void OnBackItemCheck( GameObject go , bool state)
	{
		GameControl.instance.m_UIControl.m_BackBoxBtn.SetActive(true);
		UnlockBoot.instance.gameObject.SetActive(false);
	}

	/// <summary>Raises the trophy check event.</summary>
	/// <param name="go">Go.</param>
	/// <param name="state">If set to <c>true</c> state.</param>
	private void OnTrophyCheck( GameObject go , bool state)
	{
		GameControl.instance.m_UIControl.m_TrophyMissionBtn.SetActive(true);
		UnlockBoot.instance.gameObject.SetActive(false);
	}
	/// <summary>Raises the daily check event.</summary>
	/// <param name="go">Go.</param>
	/// <param name="state">If set to <c>true</c> state.</param>
	private void OnDailyCheck( GameObject go , bool state)
	{
		GameControl.instance.m_UIControl.m_DailyMissionBtn.SetActive(true);
		UnlockBoot.instance.gameObject.SetActive(false);
	}

	/// <summary>UnLock this instance.</summary>
	public static void UnLock()
	{
		// Offline play never shows unlock notices.
		if(GameStates.m_Network == GameStates.Network.Off)
			return;
		
		// Milestones 1, 3, 5, 7 and 10 match trophy, daily, back item, eliminate item and back
		// lobby, in that order.
		if( (int)P7ASave.instance.PlayCount == 1 )
		{
			TextEffect.Notice(TextLocalization.Language.text("unlocktxt0"));
			instance.m_DailyBtn.SetActive(false);
			instance.m_TrophyBtn.SetActive(true);
			instance.m_BackItemBtn.SetActive(false);
			instance.m_EliminateItemBtn.SetActive(false);
			instance.m_BackLobbyBtn.SetActive(false);
			// The arrow takes the highlight's world position, so it sits on the only visible
			// button.
			instance.m_Arraw.transform.position = instance.m_TrophyBtn.transform.position;
			instance.gameObject.SetActive(true);
		}
		else if( (int)P7ASave.instance.PlayCount == 3 )
		{
			TextEffect.Notice(TextLocalization.Language.text("unlocktxt1"));
			instance.m_DailyBtn.SetActive(true);
			instance.m_TrophyBtn.SetActive(false);
			instance.m_BackItemBtn.SetActive(false);
			instance.m_EliminateItemBtn.SetActive(false);
			instance.m_BackLobbyBtn.SetActive(false);
			instance.m_Arraw.transform.position = instance.m_DailyBtn.transform.position;
			instance.gameObject.SetActive(true);
		}
		else if( (int)P7ASave.instance.PlayCount == 5 )
		{
			// For example, PlayCount 5 shows unlocktxt2, keeps only the back-item highlight
			// visible, moves the arrow onto it and opens the overlay.
			TextEffect.Notice(TextLocalization.Language.text("unlocktxt2"));
			instance.m_DailyBtn.SetActive(false);
			instance.m_TrophyBtn.SetActive(false);
			instance.m_BackItemBtn.SetActive(true);
			instance.m_EliminateItemBtn.SetActive(false);
			instance.m_BackLobbyBtn.SetActive(false);
			instance.m_Arraw.transform.position = instance.m_BackItemBtn.transform.position;
			instance.gameObject.SetActive(true);
		}
		else if( (int)P7ASave.instance.PlayCount == 7 )
		{
			TextEffect.Notice(TextLocalization.Language.text("unlocktxt3"));
			instance.m_DailyBtn.SetActive(false);
			instance.m_TrophyBtn.SetActive(false);
			instance.m_BackItemBtn.SetActive(false);
			instance.m_EliminateItemBtn.SetActive(true);
			instance.m_BackLobbyBtn.SetActive(false);
			instance.m_Arraw.transform.position = instance.m_EliminateItemBtn.transform.position;
			instance.gameObject.SetActive(true);
		}
		else if( (int)P7ASave.instance.PlayCount == 10 )
		{
			TextEffect.Notice(TextLocalization.Language.text("unlocktxt4"));
			instance.m_DailyBtn.SetActive(false);
			instance.m_TrophyBtn.SetActive(false);
			instance.m_BackItemBtn.SetActive(false);
			instance.m_EliminateItemBtn.SetActive(false);
			instance.m_BackLobbyBtn.SetActive(true);
			instance.m_Arraw.transform.position = instance.m_BackLobbyBtn.transform.position;
			instance.gameObject.SetActive(true);
		}
		else if( (int)P7ASave.instance.PlayCount == 15 )
		{
			// From 15 on only a notice appears; the overlay, highlights and arrow are left as they
			// are.
			TextEffect.Notice(TextLocalization.Language.text("unlocktxt5"));
		}
		else if( (int)P7ASave.instance.PlayCount == 20 )
		{
			TextEffect.Notice(TextLocalization.Language.text("unlocktxt6"));
		}
		else if( (int)P7ASave.instance.PlayCount == 25 )
		{
			TextEffect.Notice(TextLocalization.Language.text("unlocktxt7"));
		}
		else if( (int)P7ASave.instance.PlayCount == 30 )
		{
			TextEffect.Notice(TextLocalization.Language.text("unlocktxt8"));
		}
		else if( (int)P7ASave.instance.PlayCount == 40 )
		{
			TextEffect.Notice(TextLocalization.Language.text("unlocktxt9"));
		}
	}
}
