using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and the game keep static state, as Unity does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new game in the menu scene, as the example host does, and acts through its commands.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		PlayerPrefs.DeleteAll();
		MiddleSceneData.BeforeRaceData = null;
		MiddleSceneData.AfterRaceData = null;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Engine.Keys.Clear();
		Host.Start();
	}

	protected static void Do(params string[] _commands)
	{
		foreach (string command in _commands) Host.Run(command);
	}

	protected static GameObject Obj(string _name)
	{
		return Engine.Objects.First(g => g.name == _name);
	}

	protected static T Get<T>(string _name)
	{
		return Obj(_name).GetComponent<T>();
	}

	protected static string Text(string _name)
	{
		return Get<Text>(_name).text;
	}

	protected static bool Shown(string _name)
	{
		return Obj(_name).activeInHierarchy;
	}

	protected static GameController Game
	{
		get { return Get<GameController>("GameController"); }
	}

	protected static UI_RacePanelController Grid
	{
		get { return Game.UIControl.RacePanelControl; }
	}

	// The first race of the grid, chosen as the grid selects it.
	protected static void StartRace()
	{
		Do("UIEventConroller StartTextButtonHandler", "UIEventConroller OpenRaceGridButtonHandler", "UIEventConroller StartRaceHandler");
	}

	protected static void FinishRace(int _place)
	{
		Do("RaceWrapController SetFinishRank " + _place, "load 0");
	}
}
