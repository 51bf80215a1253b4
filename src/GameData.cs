using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's save, kept in PlayerPrefs.
/// </summary>
public class GameData
{
	// In thousands, as SetPlayerMoney shows it.
	public float Money = 5f;
	// 4 classes x 30 races: 0 for not raced, else the best place, 1-based.
	public List<int[]> RaceStates = new List<int[]>();
	public bool StartWindowClosed;
	public bool Rated;
	// Index into CarsDatabase.Cars of the car in the garage.
	public int CurrentCar;
	// Per car: 0 while not owned, else the upgrade level, 1 to 5.
	public int[] CarLevels = new int[CarsDatabase.Cars.Length];
	public Color[] CarColors = Enumerable.Repeat(Color.white, CarsDatabase.Cars.Length).ToArray();

	/// <summary>
	/// The saved game, or a new one that owns the first car.
	/// </summary>
	public static GameData Load()
	{
		GameData data = new GameData();
		data.CarLevels[0] = 1;
		for (int c = 0; c < 4; c++)
		{
			string states = PlayerPrefs.GetString("RaceStates" + c);
			data.RaceStates.Add(states == "" ? new int[30] : states.Split(',').Select(int.Parse).ToArray());
		}
		if (!PlayerPrefs.HasKey("Money")) return data;

		data.Money = PlayerPrefs.GetFloat("Money");
		data.StartWindowClosed = PlayerPrefs.GetInt("StartWindowClosed") == 1;
		data.Rated = PlayerPrefs.GetInt("Rated") == 1;
		data.CurrentCar = PlayerPrefs.GetInt("CurrentCar");
		for (int i = 0; i < data.CarLevels.Length; i++)
		{
			data.CarLevels[i] = PlayerPrefs.GetInt("CarLevel" + i);
			data.CarColors[i] = new Color(PlayerPrefs.GetFloat("CarColorR" + i), PlayerPrefs.GetFloat("CarColorG" + i), PlayerPrefs.GetFloat("CarColorB" + i));
		}
		return data;
	}

	public void Save()
	{
		PlayerPrefs.SetFloat("Money", Money);
		PlayerPrefs.SetInt("StartWindowClosed", StartWindowClosed ? 1 : 0);
		PlayerPrefs.SetInt("Rated", Rated ? 1 : 0);
		PlayerPrefs.SetInt("CurrentCar", CurrentCar);
		for (int c = 0; c < RaceStates.Count; c++)
		{
			PlayerPrefs.SetString("RaceStates" + c, string.Join(",", RaceStates[c]));
		}
		for (int i = 0; i < CarLevels.Length; i++)
		{
			PlayerPrefs.SetInt("CarLevel" + i, CarLevels[i]);
			PlayerPrefs.SetFloat("CarColorR" + i, CarColors[i].r);
			PlayerPrefs.SetFloat("CarColorG" + i, CarColors[i].g);
			PlayerPrefs.SetFloat("CarColorB" + i, CarColors[i].b);
		}
		PlayerPrefs.Save();
	}
}
