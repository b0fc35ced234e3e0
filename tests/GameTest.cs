using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using Xunit;
using ZallaDexLogin;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts on a fresh machine (engine, PlayerPrefs, server, save) with the example's scenes registered.
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// Every test gets the same fixed server clock unless it sets its own, so anything the server
	/// dates comes out the same on every run.
	/// </summary>
	protected GameTest()
	{
		Scene.Reset(7);
		Scene.Setup("Tester");
		ZallaDexLogin.GameServer.Clock = () => new DateTime(2026, 12, 9, 10, 0, 0);
	}

	public virtual void Dispose()
	{
		// An error the engine logged fails the test, even when every assertion passed.
		Assert.Empty(Engine.errors);
	}

	// a player who played before, on another device: logs in and reports a game with these stats (the server's session is theirs)
	protected static void Played(string nick, string stats)
	{
		GameServer.Login(nick, (e, j) => Assert.Null(e));
		GameServer.reportBattle((JSONClass)JSONNode.Parse(stats), (e, j) => Assert.Null(e));
	}

	// the tile values on the screen, 0 for an empty cell and -1 for a hidden tile
	protected static long[,] Values()
	{
		string[,] cells = Scene.Board();
		long[,] v = new long[cells.GetLength(0), cells.GetLength(1)];
		for (int y = 0; y < cells.GetLength(0); y++)
			for (int x = 0; x < cells.GetLength(1); x++)
				v[y, x] = cells[y, x] == null ? 0 : cells[y, x] == "?" ? -1 : long.Parse(cells[y, x]);
		return v;
	}

	// 2048's rule, written independently of the game: tiles slide toward the side, equal neighbours merge once per move
	protected static long[,] Slide(long[,] board, string direction, out long points)
	{
		// Only the row count is read, so the board must be square.
		int n = board.GetLength(0);
		long[,] result = new long[n, n];
		points = 0;
		for (int line = 0; line < n; line++)
		{
			List<long> tiles = new List<long>();
			for (int i = 0; i < n; i++)
			{
				long v = Cell(board, direction, line, i, n);
				if (v != 0) tiles.Add(v);
			}
			// After a merge the loop moves past the merged tile, so it is never merged again in
			// the same move. For example, 2,2,4 becomes 4,4 for 4 points, and 2,2,2,2 becomes 4,4
			// for 8 points.
			for (int i = 0; i + 1 < tiles.Count; i++)
			{
				if (tiles[i] != tiles[i + 1]) continue;
				tiles[i] *= 2;
				points += tiles[i];
				tiles.RemoveAt(i + 1);
			}
			for (int i = 0; i < tiles.Count; i++)
			{
				int y, x;
				Position(direction, line, i, n, out y, out x);
				result[y, x] = tiles[i];
			}
		}
		return result;
	}

	static long Cell(long[,] b, string direction, int line, int i, int n)
	{
		int y, x;
		Position(direction, line, i, n, out y, out x);
		return b[y, x];
	}

	// the i-th cell of a line counted from the side the tiles slide to
	static void Position(string direction, int line, int i, int n, out int y, out int x)
	{
		y = direction == "left" || direction == "right" ? line : direction == "up" ? i : n - 1 - i;
		x = direction == "up" || direction == "down" ? line : direction == "left" ? i : n - 1 - i;
	}

	protected static int Count(long[,] b)
	{
		int c = 0;
		foreach (long v in b) if (v != 0) c++;
		return c;
	}
}
