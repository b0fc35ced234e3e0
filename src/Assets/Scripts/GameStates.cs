/*
 * Holds the game mode, network and menu flags as static fields, and exposes the most recently
 * awakened component through instance.
 */
using UnityEngine;

public class GameStates : MonoBehaviour {
	public enum GameMode
	{
		No,
		General,
		Special,
		RankTime,
		RankMove,
	}
	
	public enum Network
	{
		On,
		Off,
	}
	
	public enum MenuState
	{
		Open,
		Close,
	}
	
	public static GameStates instance;
	public static MenuState m_Menu;
	public static GameMode m_Mode;
	public static Network m_Network;
	
	void Awake () {
		instance = this;
	}
}
