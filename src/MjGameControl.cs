/*
 * Holds the mahjong table through a static instance. Awake makes four MjPlayer children, then Deal
 * resets the cheats, builds and shuffles the wall and draws 16 tiles to each player in turn.
 * CheckSuit and ReserveTile work on that wall through instance, so they need Awake to have run.
 */
using System.Collections.Generic;
using UnityEngine;

// The mahjong table: tiles are suit*10+rank: characters 11-19, circles 21-29, bamboos 31-39, winds 41-44, dragons 45-47, flowers 51-58.
public class MjGameControl : MonoBehaviour
{
	public static MjGameControl instance;
	public static string startCheat;
	public GameObject cheatButton;
	public MjPlayer[] players = new MjPlayer[4];
	public List<int> wall = new List<int>();

	void Awake()
	{
		instance = this;
		for (int i = 0; i < 4; i++)
		{
			players[i] = new GameObject("Player" + i).AddComponent<MjPlayer>();
			players[i].transform.parent = transform;
		}
		Deal();
	}

	public void Deal()
	{
		CheatControl.Reset();
		wall.Clear();
		// Four copies of each of the 34 non-flower tiles plus one of each flower, since k starts
		// at 3: 136 + 8 = 144 tiles.
		for (int t = 11; t < 59; t++)
			if (t % 10 != 0 && t != 48 && t != 49)
				for (int k = t > 50 ? 3 : 0; k < 4; k++)
					wall.Add(t);
		// A Fisher-Yates shuffle; Random.Range excludes its int maximum, so j can equal i.
		for (int i = wall.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			int t = wall[i]; wall[i] = wall[j]; wall[j] = t;
		}
		foreach (MjPlayer p in players)
		{
			p.hand.Clear(); p.flowers.Clear(); p.revealed.Clear(); p.marked.Clear();
		}
		// Draw replaces flowers, so every hand ends with 16 non-flower tiles.
		for (int n = 0; n < 16; n++)
			foreach (MjPlayer p in players)
				p.Draw();
	}

	// suits as CheatDraw orders them; dragons count as no suit
	public static void CheckSuit(out bool[] availableSuit, out int[] reservableTile)
	{
		availableSuit = new bool[5];
		reservableTile = new int[5];
		// Takes the first tile of each suit found in the wall. Dragons 45-47 would fall in the
		// wind slot, so they are skipped.
		foreach (int t in instance.wall)
		{
			int s = t / 10 - 1;
			if (!availableSuit[s] && (t < 45 || t > 50))
			{
				availableSuit[s] = true;
				reservableTile[s] = t;
			}
		}
	}

	public static void ReserveTile(int tile)
	{
		// Moves the first copy of tile to the front, making it the next tile drawn.
		instance.wall.Remove(tile);
		instance.wall.Insert(0, tile);
	}
}
