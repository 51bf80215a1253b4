/*
 * Runs a race from the menu, finishes at a given place and checks the payout, the stored place and
 * the rate window that a win opens.
 */
using Xunit;

public class ResultTests : GameTest
{
	[Fact]
	public void APlaceIsPaidAndStoredAndUnlocksTheNextRace()
	{
		StartRace();
		FinishRace(2);
		// Race 0 pays $1000 for first, so second place earns half, $500.
		Assert.Equal("$5500", Text("PlayerMoney"));
		Assert.Equal(2, Game.Data.RaceStates[0][0]);
		Assert.Null(MiddleSceneData.AfterRaceData);
		// Only a win opens the rate window.
		Assert.False(Shown("RateWindowGO"));

		Do("UIEventConroller OpenRaceGridButtonHandler");
		Assert.Equal(1, Grid.GetSelectedIndex());
	}

	[Fact]
	public void PlacesPastThirdEarnNothingAndOnlyABetterPlaceIsStored()
	{
		StartRace();
		FinishRace(4);
		Assert.Equal("$5000", Text("PlayerMoney"));
		Assert.Equal(4, Game.Data.RaceStates[0][0]);

		// Race 0 is still the first unfinished one.
		StartRace();
		FinishRace(2);
		Assert.Equal(2, Game.Data.RaceStates[0][0]);

		Do("UIEventConroller OpenRaceGridButtonHandler", "0 SelectHandler", "UIEventConroller StartRaceHandler");
		FinishRace(3);
		// A lower place number is better, so a third place does not replace the stored second.
		Assert.Equal(2, Game.Data.RaceStates[0][0]);
	}

	[Fact]
	public void AWinOpensTheRateWindowWhoseTopMarkCountsDownToTheStore()
	{
		StartRace();
		FinishRace(1);
		Assert.True(Shown("RateWindowGO"));
		Do("UIEventConroller NextCarHandler");
		// While the rate window is open, browsing cars does nothing.
		Assert.Equal(0, Game.Data.CurrentCar);

		Do("UIController RateHandler 5");
		Assert.False(Shown("RateWindowCloseButtonGO"));
		Do("frames 15");
		// Fifteen frames after the top mark, the countdown reads 9.
		Assert.Equal("Opening the store in 9...", Text("RateWindowText"));
		Do("frames 100");
		Assert.False(Shown("RateWindowGO"));
		Assert.True(Game.Data.Rated);
	}

	[Fact]
	public void TheCloseButtonLeavesTheGameUnratedAndLowerMarksThank()
	{
		StartRace();
		FinishRace(1);
		Do("UIController CloseRateWindow");
		Assert.False(Shown("RateWindowGO"));
		Assert.False(Game.Data.Rated);

		StartRace();
		FinishRace(1);
		Assert.True(Shown("RateWindowGO"));
		Do("UIController RateHandler 3");
		Assert.Equal("Thank you for your mark!", Text("RateWindowText"));
		Do("UIController CloseRateWindow");
		Assert.True(Game.Data.Rated);
	}
}
