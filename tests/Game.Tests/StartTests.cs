/*
 * Checks that a new game run opens with the Start screen listed and grants five of each of three
 * store items, and that a second run over kept data does not grant them again.
 */
using Soomla.Store;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsTheMenuAndGivesTheStarterPackOnce()
		{
			var first = new GameRun();
			Assert.Matches(@"screens: .*\bStart\b", first.Do("screen"));
			Assert.Equal(5, StoreInventory.GetItemBalance("vg_pw_01"));
			Assert.Equal(5, StoreInventory.GetItemBalance("vg_pw_03"));
			Assert.Equal(5, StoreInventory.GetItemBalance("vg_pw_05"));

			// Taking 2 leaves 3; the second run, built with freshData false, must still report 3,
			// so any balance change would mean the starter pack was given a second time.
			StoreInventory.TakeItem("vg_pw_01", 2);
			var second = new GameRun(freshData: false);
			Assert.Matches(@"screens: .*\bStart\b", second.Do("screen"));
			Assert.Equal(3, StoreInventory.GetItemBalance("vg_pw_01"));
		}
	}
}
