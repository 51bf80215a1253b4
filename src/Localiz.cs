using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The text tables, read from Resources/Localization.txt, one entry a line: "Key=Text" goes to Dict,
/// "Key[]=A|B|C" to Structs. Both stay null until Load, which only the menu scene calls.
/// </summary>
public static class Localiz
{
	public static Dictionary<string, string> Dict;
	public static Dictionary<string, string[]> Structs;

	public static void Load()
	{
		TextAsset asset = (TextAsset)Resources.Load("Localization", typeof(TextAsset));
		Dict = new Dictionary<string, string>();
		Structs = new Dictionary<string, string[]>();

		foreach (string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq < 0) continue;

			string key = line.Substring(0, eq);
			string value = line.Substring(eq + 1).TrimEnd('\r');
			if (key.EndsWith("[]"))
			{
				Structs[key.Substring(0, key.Length - 2)] = value.Split('|');
			}
			else
			{
				Dict[key] = value;
			}
		}
	}

	// RaceTypes is indexed by RaceTypeE; only the group entry shows the race's number.
	public static string GetLocalizeRaceType(int _type, int _race_n)
	{
		return string.Format(Structs["RaceTypes"][_type], _race_n);
	}

	public static string GetLocalizeRaceResultLabel(bool _winner, bool _success)
	{
		if (_winner) return Dict["RaceResultWinner"];
		return _success ? Dict["RaceResultSuccess"] : string.Empty;
	}

	// The race's length in km: laps times the lap length.
	public static string GetLocalizeRaceDistance(int _laps, float _lap_length)
	{
		return string.Format(Dict["RaceDistance"], _laps * _lap_length);
	}

	// Full, half and a quarter of the prize, as FillBeforeRaceInfo pays them, for as many places as
	// there are racers, three at most.
	public static string GetLocalizeRacePrizeCosts(float _prize, int _rivals)
	{
		string[] costs = new string[Math.Min(_rivals + 1, 3)];
		for (int i = 0; i < costs.Length; i++)
		{
			costs[i] = string.Format(Dict["PlayerMoneyLabel"], _prize / (1 << i));
		}
		return string.Join(" / ", costs);
	}
}
