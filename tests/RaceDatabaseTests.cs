/*
 * Builds the 30-race table for a car class and checks laps, rivals, race types, torque, steer help
 * and prizes per race. It also checks how saved results lower prizes, and what FillBeforeRaceInfo
 * hands on to the race scene. The table is built before FillBeforeRaceInfo is called, and that
 * call reads it.
 */
using System.Collections.Generic;
using System.Linq;
using KGFUtils.Settings;
using UnityEngine;
using Xunit;

public class RaceDatabaseTests : GameTest
{
	[Fact]
	public void LapsRivalsAndTypesFollowTheStageAndRace()
	{
		List<RaceGenInfo> races = Game.RacesDB.GenerateRaceTable(CarClassEnum.HotHatch);

		// Five stages of six races each, every stage ending in a final: races 5, 11, 17, 23 and
		// 29.
		Assert.Equal(30, races.Count);
		// No extra lap in stage 0, where the final has 1; race 8 and race 12 get one, the last final has 2.
		Assert.Equal(new[] { 2, 2, 2, 2, 2, 1 }, races.Take(6).Select(r => r.LapCount));
		Assert.Equal(new[] { 3, 3, 2 }, new[] { races[8], races[12], races[29] }.Select(r => r.LapCount));
		// Finals have 1 rival, 2 in stages 1 and 3.
		Assert.Equal(new[] { 3, 3, 3, 3, 3, 1 }, races.Take(6).Select(r => r.RivalsCount));
		Assert.Equal(new[] { 2, 1, 2 }, new[] { races[11], races[17], races[23] }.Select(r => r.RivalsCount));
		Assert.Equal(new[] { RaceTypeE.Qualification, RaceTypeE.Group, RaceTypeE.Group, RaceTypeE.Group, RaceTypeE.Group, RaceTypeE.Final },
			races.Take(6).Select(r => r.Type));
		Assert.Equal(990f, races[15].CarRivalTorque, 2);
		Assert.Equal(0.8f, races[0].UserSteerHelper);
	}

	[Fact]
	public void PrizesScaleByTypeAndReplaysPayLess()
	{
		Game.Data.RaceStates[0][1] = 1;
		Game.Data.RaceStates[0][2] = 3;
		// A final is passed only by a win.
		Game.Data.RaceStates[0][5] = 2;
		List<RaceGenInfo> races = Game.RacesDB.GenerateRaceTable(CarClassEnum.HotHatch);

		// Race 2 pays $2000 in the grid test when unplayed and $1500 here after a result, which is
		// three quarters.
		Assert.Equal(new[] { 1000f, 750f, 1500f, 2500f, 3000f, 3500f }, races.Take(6).Select(r => r.PrizeCost));
		Assert.True(races[1].Winner);
		Assert.True(races[2].Success);
		Assert.False(races[5].Winner || races[5].Success);
		Assert.Equal(2500f, Game.RacesDB.GenerateRaceTable(CarClassEnum.Sportcars)[6].PrizeCost);
	}

	[Fact]
	public void FillBeforeRaceInfoHandsOnTheRaceTheCarAndThePayouts()
	{
		Game.Data.CarColors[0] = new Color(0.1f, 0.2f, 0.3f);
		Game.Data.CarLevels[0] = 3;
		Game.RacesDB.GenerateRaceTable(CarClassEnum.HotHatch);
		MiddleSceneData.AfterRaceData = new AfterRaceInfo();
		Game.RacesDB.FillBeforeRaceInfo(3);

		BeforeRaceInfo info = MiddleSceneData.BeforeRaceData;
		// Race 3 pays $2500 for first, and each later place gets half the one before.
		Assert.Equal(new[] { 2500f, 1250f, 625f }, info.PrizeCost);
		Assert.Equal(3, info.RaceIndex);
		Assert.Equal(3, info.FullData.RaceN);
		Assert.Equal(2, info.LapCount);
		Assert.Equal(3, info.OpponentsCount);
		Assert.Equal("Hatch01", info.UserCar);
		Assert.Equal(0.2f, info.UserCarColor.g);
		Assert.Equal(840f, info.UserCarTorque, 2);
		Assert.Equal(new[] { "Hatch01", "Hatch02" }, info.OpponentsCars);
		Assert.Same(RaceDatabase.ClassInfo[CarClassEnum.HotHatch], info.ClassInfo);
		// Filling the race data clears the previous race's results.
		Assert.Null(MiddleSceneData.AfterRaceData);
	}
}
