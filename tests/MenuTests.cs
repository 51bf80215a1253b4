/*
 * Drives the menu scene through the host's handler commands and checks what the screen and the
 * saved data show. It covers the start window, car browsing, buying, paying for upgrades and
 * paint, the offline block, the race grid and the step from the grid into a race. Each test starts
 * from a fresh game with $5000 and the first car owned. Some tests restart the host partway to see
 * which changes persist.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	static Color Body()
	{
		return Obj("CarsLoader").transform.GetChild(0).FindChild("body").GetComponent<MeshRenderer>().material.color;
	}

	[Fact]
	public void StartShowsTheLabelsTheMoneyAndTheStartWindowUntilItIsClosed()
	{
		Assert.Equal("RACE", Text("MainButtonsLabels0"));
		Assert.Equal("Loading...", Text("FLW_Text"));
		Assert.Equal("$5000", Text("PlayerMoney"));
		Assert.True(Shown("StartTextWindow"));
		Assert.False(Shown("LeftTopPanel"));

		Do("UIEventConroller StartTextButtonHandler");
		Assert.False(Shown("StartTextWindow"));
		Assert.True(Shown("LeftTopPanel"));
		// A second start keeps the window closed, so its closing persists with the saved data.
		Host.Start();
		Assert.False(Shown("StartTextWindow"));
	}

	[Fact]
	public void BrowsingShowsThePriceOrLevelClassBarsArrowsAndCarCount()
	{
		Do("UIEventConroller StartTextButtonHandler", "UIEventConroller NextCarHandler");
		Assert.Equal("Hatch02(Clone)", Obj("CarsLoader").transform.GetChild(0).name);
		Assert.Equal("Price: $8000", Text("Price"));
		Assert.True(Shown("BuyButton"));
		Assert.False(Shown("StartRaceButton"));
		Assert.Equal("hot hatch", Text("ClassText"));
		// The first stat bar's width is its fraction, here 0.35, times a full width of 138.
		Assert.Equal(0.35f * 138, Get<Image>("ParamsLines0").rectTransform.sizeDelta.x, 3);
		Assert.True(Shown("Arrows0") && Shown("Arrows1"));
		Assert.Equal("1", Text("PlayerCarsCount"));

		// The second step back would leave the list.
		Do("UIEventConroller PreviousCarHandler", "UIEventConroller PreviousCarHandler");
		// Two steps back from car 1 stop on car 0, which is owned at level 1, so no price is shown
		// and racing is offered.
		Assert.Equal("1", Text("UpgradeLevel"));
		Assert.False(Shown("PriceBox"));
		Assert.True(Shown("StartRaceButton"));
		Assert.False(Shown("Arrows0"));
	}

	[Fact]
	public void OfflineTheChecksShowTheNeedInternetWindowInstead()
	{
		Do("UIEventConroller StartTextButtonHandler", "offline", "UIEventConroller NextCarHandler");
		Assert.True(Shown("InformationWindow"));
		Assert.Equal("An internet connection is needed to look at other cars.", Text("IW_Text"));
		Assert.False(Shown("SmallLoadingWindow"));
		// The browse is refused before the car changes, so the index stays on car 0.
		Assert.Equal(0, Game.Data.CurrentCar);

		Do("UIEventConroller OpenRaceGridButtonHandler");
		Assert.Equal("An internet connection is needed to race.", Text("IW_Text"));
		Assert.False(Shown("RacePanelGO"));
	}

	[Fact]
	public void BuyingAsksWithThePricePaysOnYesAndCancelsOnNo()
	{
		Do("UIEventConroller StartTextButtonHandler", "UIEventConroller NextCarHandler", "UIEventConroller BuyButtonHandler");
		// $5000 is too little for $8000.
		Assert.Equal("Not enough money", Text("IW_Title"));
		Assert.False(Shown("ConfirmationWindow"));

		// Adding money raises $5000 to $15000, which covers the $8000 price.
		Do("UIEventConroller CloseInformationWindow", "UIEventConroller AddMoneyHandler", "UIEventConroller BuyButtonHandler");
		Assert.Equal("Buy this car for $8000?", Text("CW_Text"));
		Assert.Equal("Yes", Text("CW_ButtonsLabels0"));
		Do("UIEventConroller NoButtonHandler");
		Assert.False(Shown("ConfirmationWindow"));
		Assert.Equal(0, Game.Data.CarLevels[1]);

		Do("UIEventConroller BuyButtonHandler", "UIEventConroller YesButtonHandler");
		Assert.False(Shown("ConfirmationWindow"));
		// $15000 less the $8000 price.
		Assert.Equal("$7000", Text("PlayerMoney"));
		Assert.Equal("2", Text("PlayerCarsCount"));
		Assert.True(Shown("StartRaceButton"));
		// After a restart the bought car's level 1 is read back from saved data.
		Host.Start();
		Assert.Equal(1, Game.Data.CarLevels[1]);
	}

	[Fact]
	public void AddingMoneyShowsAndSavesIt()
	{
		Do("UIEventConroller AddMoneyHandler");
		Assert.Equal("$15000", Text("PlayerMoney"));
		Host.Start();
		// Money is stored in thousands: the label reads $15000 while the value is 15.
		Assert.Equal(15f, Game.Data.Money);
	}

	[Fact]
	public void UpgradesRaiseTheLevelAndTorqueUpToFive()
	{
		Do("UIEventConroller StartTextButtonHandler");
		// Four paid upgrades take the car from level 1 to 5 and cost $4000 from $5000. The torques
		// in these tests fit 700 plus 70 per level: 700 at level 1, 840 at 3 and 980 at 5.
		for (int i = 0; i < 4; i++) Do("UIEventConroller UpgradeButtonHandler", "UIEventConroller YesButtonHandler");
		Assert.Equal("5", Text("UpgradeLevel"));
		Assert.False(Shown("UpgradeButton"));
		Assert.Equal("$1000", Text("PlayerMoney"));
		Assert.Equal(980f, Game.CarsLoader.GetCurrentCarTorque(), 2);
	}

	[Fact]
	public void PaintPreviewsOnTheModelAndTheColourStaysOnlyWhenPaid()
	{
		Do("UIEventConroller StartTextButtonHandler", "UIEventConroller PaintButtonHandler");
		Assert.True(Shown("PaintPanel"));
		Assert.Equal("$1000", Text("PaintPriceLabel"));
		Assert.Equal(1f, Get<Slider>("PaintSliders0").value);

		// The slider drives the model's red channel at once, and cancelling restores the former 1.
		Do("set PaintSliders0 Slider value 0.2", "UIEventConroller SliderChangeColor");
		Assert.Equal(0.2f, Body().r);
		Do("UIEventConroller PaintCancelButton");
		Assert.False(Shown("PaintPanel"));
		Assert.Equal(1f, Body().r);

		Do("UIEventConroller PaintButtonHandler", "set PaintSliders1 Slider value 0.3", "UIEventConroller PaintSuccessHandler");
		Assert.Equal("Paint this car for $1000?", Text("CW_Text"));
		Do("UIEventConroller YesButtonHandler");
		Assert.False(Shown("PaintPanel"));
		Assert.Equal(0.3f, Game.Data.CarColors[0].g);
		Assert.Equal(0.3f, Body().g);
		// $5000 less the $1000 paint price.
		Assert.Equal("$4000", Text("PlayerMoney"));
	}

	[Fact]
	public void TheGridColoursPlayedRacesSelectsTheFirstUnfinishedAndLocksTheRest()
	{
		// State 1 marks race 0 as won and state 2 marks race 1 as passed.
		Game.Data.RaceStates[0][0] = 1;
		Game.Data.RaceStates[0][1] = 2;
		Do("UIEventConroller StartTextButtonHandler", "UIEventConroller OpenRaceGridButtonHandler");
		Assert.False(Shown("LeftTopPanel"));
		Assert.False(Shown("StartRaceButton"));
		Assert.Equal("Hot hatch", Text("ClassName"));
		Assert.Equal("Won", Obj("0").transform.FindChild("ResultLabel").GetComponent<Text>().text);
		Assert.Equal(new Color(0.0f, 0.55f, 0.09f, 0.45f), Get<Button>("0").colors.normalColor);
		Assert.Equal("Passed", Obj("1").transform.FindChild("ResultLabel").GetComponent<Text>().text);
		// Index 2 is the first race with no result.
		Assert.Equal(2, Grid.GetSelectedIndex());
		// The payouts halve by place: $2000, $1000, $500.
		Assert.Equal(new[] { "Harbour", "Group race 2", "2 laps (7.24 km)", "3", "$2000 / $1000 / $500" }, Grid.RaceInfoLabels.Select(l => l.text));

		// Later races are locked: renamed, marked and without a button, so a click does nothing.
		GameObject[] locked = Engine.Objects.Where(g => g.name == "block").ToArray();
		// Of the 30 races, 0 and 1 are played and 2 is open, which leaves 27 locked.
		Assert.Equal(27, locked.Length);
		Assert.True(locked[0].transform.FindChild("BlockImage").GetComponent<Image>().enabled);
		Assert.Null(locked[0].GetComponent<Button>());
		Do("block SelectHandler");
		Assert.Equal(2, Grid.GetSelectedIndex());

		// Deselecting hides the info panel, and a played race can still be selected.
		Do("2 DeselectHandler");
		Assert.False(Shown("RaceInfoPanel"));
		Do("0 SelectHandler");
		Assert.True(Shown("RaceInfoPanel"));
		Assert.Equal(0, Grid.GetSelectedIndex());

		Do("UIEventConroller CloseRaceGridButtonHandler");
		Assert.False(Shown("RacePanelGO"));
		Assert.True(Shown("StartRaceButton"));
		Assert.True(Shown("LeftTopPanel"));
		// The stage rows built for the grid are removed when it closes.
		Assert.DoesNotContain(Engine.Objects, g => g.name == "FirstStageTF(Clone)");
	}

	[Fact]
	public void StartingARaceLoadsTheTrackOfTheSelectedRace()
	{
		Do("UIEventConroller StartTextButtonHandler", "UIEventConroller OpenRaceGridButtonHandler");
		// Calling the handler directly, outside Do, lets the test see the loading window before
		// the next frame loads the track.
		Get<UIEventConroller>("UIEventConroller").StartRaceHandler();
		Assert.True(Shown("FullLoadingWindow"));

		Engine.Frame();
		Assert.Equal("Track1", Application.loadedLevelName);
		Assert.Equal(0, MiddleSceneData.BeforeRaceData.RaceIndex);
	}
}
