/*
 * Starts races from the menu and checks the race scene's setup, HUD labels, results, best times
 * and chase camera. RaceWrapController links the scene to the game: it applies
 * MiddleSceneData.BeforeRaceData to the cars and writes the finish to AfterRaceData.
 * Frame-stepping commands let the camera settle before its position is read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class RaceSceneTests : GameTest
{
	/// <summary>
	/// The player's car is found by its Player tag.
	/// </summary>
	static Car_Controller PlayerCar
	{
		get { return GameObject.FindGameObjectWithTag("Player").GetComponent<Car_Controller>(); }
	}

	static Color Body(GameObject _car)
	{
		return _car.transform.FindChild("body").GetComponent<MeshRenderer>().material.color;
	}

	[Fact]
	public void TheRaceIsSetUpWithThePlayersAndTheRivalsCars()
	{
		Game.Data.CarColors[0] = new Color(0.1f, 0.2f, 0.3f);
		StartRace();
		// Two laps and four racers: the player plus the three rivals the race data lists.
		Assert.Equal(2, RaceManager.instance.totalLaps);
		Assert.Equal(4, RaceManager.instance.totalRacers);
		// Touch input for the UI is switched off while racing.
		Assert.False(Get<TouchInputModule>("EventSystem").enabled);

		GameObject player = PlayerCar.gameObject;
		// Torque for level 1; the RaceDatabase test expects 840 at level 3.
		Assert.Equal(700f, PlayerCar.engineTorque);
		Assert.Equal(0.8f, PlayerCar.steerHelper);
		Assert.Equal(2.5f, PlayerCar.boost);
		Assert.Equal(70f, player.GetComponent<Rigidbody>().mass);
		Assert.True(player.GetComponent<PlayerControl>().useMobileControl);
		Assert.Equal(0.2f, Body(player).g);
		Assert.Equal(0.04f, player.transform.FindChild("shadow").localPosition.y, 3);
		Assert.Equal(0.07f, player.transform.FindChild("WheelColliders").FindChild("WC_RR").GetComponent<WheelCollider>().sidewaysFriction.extremumSlip);
		Assert.NotNull(player.GetComponent<CarShadowReflectionControl>());

		GameObject[] rivals = Engine.Objects.Where(g => g.tag == "Opponent").ToArray();
		Assert.Equal(3, rivals.Length);
		RaceWrapController wrap = Get<RaceWrapController>("RaceWrapController");
		foreach (GameObject rival in rivals)
		{
			OpponentControl ai = rival.GetComponent<OpponentControl>();
			// Rivals in race 0 get 780 torque and half the player's steer help.
			Assert.Equal(780f, rival.GetComponent<Car_Controller>().engineTorque, 2);
			Assert.Equal(0.4f, rival.GetComponent<Car_Controller>().steerHelper);
			Assert.InRange(ai.maxWanderDistance, 0.25f, 1.25f);
			Assert.False(ai.setRandomWander);
			// Each rival's colour comes from the wrapper's colour list.
			Assert.Contains(Body(rival), wrap.RivalsCarColors);
		}
	}

	[Fact]
	public void WithoutRaceDataNothingIsPassedAndWithoutTextTablesTheMenuIsReloaded()
	{
		// The track loads without BeforeRaceData but places no racers and no player.
		Do("load 1");
		Assert.Equal("Track1", Application.loadedLevelName);
		Assert.Equal(0, RaceManager.instance.totalRacers);
		Assert.Null(GameObject.FindGameObjectWithTag("Player"));

		// Without the text tables the scene sends the game back to the menu.
		Localiz.Structs = null;
		Do("load 2");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void TheSteerHelperSliderSetsThePlayersCar()
	{
		StartRace();
		Do("set UserSteerHelperSlider Slider value 0.5", "RaceWrapController ChangeSteerHelperSliderValue 0");
		// The label shows "0.5" with a dot because GameTest sets the invariant culture.
		Assert.Equal("0.5", Text("UserSteerHelperLabel"));
		Assert.Equal(0.5f, PlayerCar.steerHelper);
	}

	[Fact]
	public void TheHudShowsTimesLapsSpeedsAndItsPanels()
	{
		StartRace();
		Assert.Equal("Paused", Text("PauseMenuLabels0"));
		Do("RaceWrapController SetLapTimesLabels 00:31:20 00:30:10 01:01:30", "RaceWrapController SetLapAndPositionLabels 2/2 1/4",
			"RaceWrapController SetSpeedLabels 120", "RaceWrapController SetSpeedLabels 80", "RaceWrapController VisibleWrongWayText true");
		Assert.Equal("Lap: 00:31:20", Text("CurrentLapTimeLabel"));
		// The best time shows dashes until a new best is flagged.
		Assert.Equal("Best: --:--:--", Text("BestLapTimeLabel"));
		Assert.Equal("Total: 01:01:30", Text("TotalTimeLabel"));
		Assert.Equal("Position 1/4", Text("PositionLabel"));
		// The max label keeps the higher of 120 and 80, while the current label shows the latest
		// value.
		Assert.Equal("80 km/h", Text("CurrentSpeedLabel"));
		Assert.Equal("Max 120 km/h", Text("MaxSpeedLabel"));
		Assert.Equal("Wrong way!", Text("WrongwayText"));
		Do("RaceWrapController VisibleWrongWayText false", "RaceWrapController VisibleBestTimerText true");
		// Turning the text off empties it rather than hiding it.
		Assert.Equal("", Text("WrongwayText"));
		Assert.Equal("New best time!", Text("RaceInfoText"));

		Do("RaceWrapController VisibleMainPanel false");
		Assert.False(Shown("RootPanel"));
		Do("RaceWrapController VisibleMainPanel true");
		Assert.True(Shown("RootPanel"));

		Do("RaceWrapController OpenFullLoadingWindow");
		Assert.True(Shown("LoadingWindowGO"));
		Assert.Equal("Loading...", Text("LoadingWindowText"));
		// Opening the full loading window disables every audio source.
		Assert.All(Engine.Objects.SelectMany(g => g.GetComponents<AudioSource>()), a => Assert.False(a.enabled));
	}

	[Fact]
	public void TheFinishFillsTheResultsAndHandsThePlaceBack()
	{
		StartRace();
		Do("RaceWrapController SetFinishRank 1");
		Assert.Equal(new[] { "You won!", "Earned: $1000", "Restart", "Garage" }, Get<UIWrapController>("RaceWrapController").RaceResultsPanelLabels.Select(l => l.text));
		// FinishN is zero-based: rank 1 gives 0, rank 5 gives 4.
		Assert.Equal(0, MiddleSceneData.AfterRaceData.FinishN);
		Assert.Equal(0, MiddleSceneData.AfterRaceData.RaceIndex);
		Assert.Equal(0, MiddleSceneData.AfterRaceData.ClassIndex);

		Do("RaceWrapController SetFinishRank 5");
		Assert.Equal("Race over", Text("RaceResultsPanelLabels0"));
		Assert.Equal("Earned: $0", Text("RaceResultsPanelLabels1"));
		Assert.Equal(4, MiddleSceneData.AfterRaceData.FinishN);
	}

	[Fact]
	public void TheBestTimeIsKeptPerSceneDirectionAndClassAsMinutesSecondsHundredths()
	{
		StartRace();
		RaceWrapController wrap = Get<RaceWrapController>("RaceWrapController");
		// The first time is saved and reported as a best, and a slower 90 is not.
		Assert.True(wrap.CheckSaveBestTime(83.456f));
		Assert.False(wrap.CheckSaveBestTime(90f));
		// The key joins the scene name Track1, the direction False and the class HotHatch.
		Assert.Equal(83.456f, PlayerPrefs.GetFloat("BestTimeTrack1FalseHotHatch"));

		Do("RaceWrapController VisibleBestTimerText true", "RaceWrapController SetLapTimesLabels a b c");
		// 83.456 s shows as 1 minute, 23 seconds and 45 hundredths, with the last digit cut rather
		// than rounded.
		Assert.Equal("Best: 01:23:45", Text("BestLapTimeLabel"));
		Do("load 2");
		// After loading level 2 the best time reads 0, so the 83.456 saved above does not apply
		// there.
		Assert.Equal(0f, Get<RaceWrapController>("RaceWrapController").GetBestTime());
	}

	[Fact]
	public void TheCameraFollowsFurtherBackWithSpeedAndTurnsRound()
	{
		StartRace();
		Transform camera = Obj("PlayerCamera").transform;
		// Sixty frames let the camera settle. It rests 5 behind the car and moves to 6 behind at a
		// speed of 40.
		Do("frames 60");
		Assert.Equal(-5f, camera.position.z, 1);
		Do("set Player Rigidbody velocity 0,0,40", "frames 60");
		Assert.Equal(-6f, camera.position.z, 1);

		// Holding C turns the view round to the front of the car.
		Do("key C down", "frames 60");
		Assert.Equal(6f, camera.position.z, 1);
		Do("key C up", "set Player Car_Controller reversing true", "set Player Car_Controller currentSpeed 5", "frames 60");
		Assert.Equal(6f, camera.position.z, 1);
		// The front view stays while reversing at speed 5 and turns back behind at speed 2.
		Do("set Player Car_Controller currentSpeed 2", "frames 60");
		Assert.Equal(-6f, camera.position.z, 1);

		// A camera whose target is set beforehand, as in the inspector, follows the same way.
		GameObject other = new GameObject("InspectorCamera");
		other.AddComponent<Camera>();
		other.AddComponent<PlayerCamera>().target = PlayerCar.transform;
		Do("frames 60");
		Assert.Equal(-6f, other.transform.position.z, 1);
	}
}
