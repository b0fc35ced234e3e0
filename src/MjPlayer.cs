using System.Collections.Generic;
using UnityEngine;

public class MjPlayer : MonoBehaviour
{
	public List<int> hand = new List<int>();
	public List<int> flowers = new List<int>();
	public List<bool> revealed = new List<bool>();
	public List<bool> marked = new List<bool>();

	// draws the wall's first tile; a flower is set aside and replaced
	public int Draw()
	{
		List<int> wall = MjGameControl.instance.wall;
		// An empty wall throws here.
		int tile = wall[0];
		wall.RemoveAt(0);
		// Codes above 50 are flowers. The recursion keeps drawing until a non-flower arrives.
		if (tile > 50)
		{
			flowers.Add(tile);
			return Draw();
		}
		hand.Add(tile);
		// revealed and marked stay index-aligned with hand.
		revealed.Add(false);
		marked.Add(false);
		return tile;
	}

	// reveals count hidden tiles at random, all when count < 0
	public void Spy(int count)
	{
		List<int> hidden = new List<int>();
		for (int i = 0; i < hand.Count; i++)
			if (!revealed[i])
				hidden.Add(i);
		// A count of 0 reveals nothing. The loop also stops once every tile is revealed.
		for (int n = 0; hidden.Count > 0 && (count < 0 || n < count); n++)
		{
			int k = Random.Range(0, hidden.Count);
			revealed[hidden[k]] = true;
			hidden.RemoveAt(k);
		}
	}

	public void ShowLosingTiles()
	{
		for (int i = 0; i < hand.Count; i++)
		{
			marked[i] = false;
			foreach (MjPlayer p in MjGameControl.instance.players)
				if (p != this && p.WinsWith(hand[i]))
					marked[i] = true;
		}
	}

	public bool WinsWith(int tile)
	{
		// Size 50 covers codes 11-47. Flowers never reach a hand, so no count overflows.
		int[] c = new int[50];
		foreach (int t in hand)
			c[t]++;
		c[tile]++;
		return Sets(c, false);
	}

	// pungs and chows plus one pair use up every tile (codes 20, 30, 40 are empty, so no chow crosses a suit)
	static bool Sets(int[] c, bool pair)
	{
		// The lowest remaining tile is tried as a pair, then a pung, then a chow start. Every try
		// restores c, so the caller's counts end unchanged.
		int t = 11;
		while (t < 50 && c[t] == 0)
			t++;
		if (t == 50)
			return pair;
		bool ok = false;
		if (!pair && c[t] > 1) { c[t] -= 2; ok = Sets(c, true); c[t] += 2; }
		if (!ok && c[t] > 2) { c[t] -= 3; ok = Sets(c, pair); c[t] += 3; }
		// t < 40 keeps winds and dragons out of chows.
		if (!ok && t < 40 && c[t + 1] > 0 && c[t + 2] > 0)
		{
			c[t]--; c[t + 1]--; c[t + 2]--;
			ok = Sets(c, pair);
			c[t]++; c[t + 1]++; c[t + 2]++;
		}
		return ok;
	}

	// swaps the wall's next tile with a different one further in
	public void SwapDraw()
	{
		List<int> wall = MjGameControl.instance.wall;
		int j;
		// Repeats until it finds a tile unlike wall[0], so the wall needs at least one such tile
		// after index 0.
		do j = Random.Range(1, wall.Count); while (wall[j] == wall[0]);
		int t = wall[0]; wall[0] = wall[j]; wall[j] = t;
	}

	public void PlayGFXNoSound(string gfx)
	{
		ObjectPool.instance.GetObj<GFX>(gfx).transform.position = transform.position;
	}
}
