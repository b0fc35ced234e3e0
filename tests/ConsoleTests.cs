/*
 * Scene.Screen renders the open panels as text: a bracketed panel name, its rows, and a tap: line
 * that names what can be tapped. The tests read that text back instead of the objects. The first
 * test rebuilds the server from the string that Save returned. The second holds a button and
 * expects its help to show only while it is held.
 */
using System;
using Xunit;
using ZallaDexLogin;

// The console as a player uses it: a later run on the server that earlier runs saved, the screen's panels, typing and tapping by path.
public class ConsoleTests : GameTest
{
	[Fact]
	public void PlayersOfEarlierRunsAreFoundAndInvitedThroughTheScreen()
	{
		GameServer.Login("Bob", (e, j) => { });
		GameServer.Login("Bobby", (e, j) => { });
		string saved = GameServer.Save();
		GameServer.Reset();
		// Reset comes between Save and Load, so Bob and Bobby can be found below only if Load
		// brings them back. Clock is set again to the instant both logged in at, so both read Just
		// now.
		GameServer.Load(saved);
		GameServer.Clock = () => new DateTime(2026, 12, 9, 10, 0, 0);
		Scene.Boot();
		Assert.Contains("[m_CheckinPanel]", Scene.Screen());
		Assert.True(Scene.Tap("CloseBtn") && Scene.Tap("m_SettingBtn") && Scene.Tap("m_FriendBtn") && Scene.Tap("SearchTab"));
		Assert.True(Scene.Type("m_SearchInput", "bob"));
		Assert.True(Scene.Tap("searchButton"));
		string screen = Scene.Screen();
		Assert.Contains("[m_FriendPanel] Bob | Just now | Bobby | Just now", screen);
		Assert.Contains("tap: CloseBtn row0/m_inviteButton row1/m_inviteButton searchButton", screen);
		Assert.True(Scene.Tap("row1/m_inviteButton") && Scene.Tap("InviteTab"));
		Assert.Contains("[m_FriendPanel] Bobby | Just now", Scene.Screen());
	}

	[Fact]
	public void AGameTakesSwipesAgainAfterAPanelClosesAndAHeldButtonShowsItsHelp()
	{
		Played("Tester", "{\"unlocklevel\":5}");
		Scene.Boot();
		Assert.True(Scene.Tap("m_RankBtn") && Scene.Tap("CloseBtn"));
		Scene.Swipe("left");
		Scene.Swipe("right");
		Assert.True(Count(Values()) > 2);
		Assert.Contains("[tooltip] 【[CCCC00]Undo[-]】 / Take back your last move.", Scene.Hold("m_BackBoxBtn", 1));
		Assert.DoesNotContain("[tooltip]", Scene.Screen());
	}
}
