/*
 * Boots the scene, checks a 4×4 board with two tiles and a zero score, then swipes left, up, right
 * and down in turn until the score rises. After each swipe it compares the board with the one
 * Slide predicts from the previous board.
 */
using System;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void TheStartBeginsAClassicGameWhoseSwipesSlideAndMergeTiles()
	{
		Scene.Boot();
		long[,] board = Values();
		Assert.Equal(4, board.GetLength(0));
		Assert.Equal(2, Count(board));
		Assert.Equal("0", Scene.ui.m_NowScoreTxt.text);

		long score = 0;
		string[] directions = { "left", "up", "right", "down" };
		for (int move = 0; score == 0; move++)
		{
			string direction = directions[move % 4];
			long points;
			long[,] slid = Slide(board, direction, out points);
			Scene.Swipe(direction);
			long[,] now = Values();
			int added = 0, moved = 0;
			for (int y = 0; y < 4; y++)
				for (int x = 0; x < 4; x++)
				{
					// A differing cell must be empty in the prediction and now hold 2 or 4. One
					// such tile appears after a swipe that moved anything, and none after one that
					// moved nothing.
					if (slid[y, x] != board[y, x]) moved++;
					if (now[y, x] != slid[y, x])
					{
						Assert.Equal(0, slid[y, x]);
						Assert.Contains(now[y, x], new long[] { 2, 4 });
						added++;
					}
				}
			Assert.Equal(moved > 0 ? 1 : 0, added);
			score += points;
			Assert.Equal(score.ToString(), Scene.ui.m_NowScoreTxt.text);
			board = now;
		}
	}
}
