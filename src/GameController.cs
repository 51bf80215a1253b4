using UnityEngine;

/// <summary>
/// Starts the menu scene: loads the text tables and the save, starts its parts, applies the result
/// of a race and opens the start and rate windows. Its parts are set in the scene.
/// </summary>
public class GameController : MonoBehaviour
{
	public UIController UIControl;
	public UIEventConroller EventControl;
	public CarsLoader CarsLoader;
	public RaceDatabase RacesDB;
	public ExternalController ExControl;
	public CarsDatabase CarsDB = new CarsDatabase();
	public GameData Data;

	void Start()
	{
		Localiz.Load();
		Data = GameData.Load();

		RacesDB.Init(this);
		EventControl.Init(this);
		UIControl.Init(this);
		CarsLoader.Init(this);

		// CarsLoader.Init has shown the money, and a prize shows it again.
		bool won = ApplyRaceResult();

		if (!Data.StartWindowClosed)
		{
			UIControl.OpenStartWindow();
		}
		if (won && !Data.Rated)
		{
			UIControl.OpenRateWindow();
		}
	}

	// Pays the prize of the first three places, keeps the best place of the race and tells whether
	// it was won.
	bool ApplyRaceResult()
	{
		AfterRaceInfo result = MiddleSceneData.AfterRaceData;
		if (result == null) return false;

		if (result.FinishN < 3)
		{
			// Prizes are in money units, the money in thousands.
			ChangeMoney(MiddleSceneData.BeforeRaceData.PrizeCost[result.FinishN] / 1000f);
		}

		int[] states = Data.RaceStates[result.ClassIndex];
		if (states[result.RaceIndex] == 0 || states[result.RaceIndex] > result.FinishN + 1)
		{
			states[result.RaceIndex] = result.FinishN + 1;
		}

		MiddleSceneData.AfterRaceData = null;
		Data.Save();
		return result.FinishN == 0;
	}

	// The race scene of a track is its index + 1; scene 0 is this menu.
	public void LoadRace()
	{
		Application.LoadLevel(MiddleSceneData.BeforeRaceData.FullData.TrackID + 1);
	}

	public void ChangeMoney(float _delta)
	{
		Data.Money += _delta;
		UIControl.SetPlayerMoney(Data.Money);
	}

	public void SaveData()
	{
		Data.Save();
	}

	public void SuccessRateHandler()
	{
		Data.Rated = true;
		Data.Save();
		AnalyticsController.Instance.SendEvent("rate", "success_rate");
	}

	// The game stays unrated, so the window comes again after the next win.
	public void CancelRateHandler()
	{
		AnalyticsController.Instance.SendEvent("rate", "cancel_rate");
	}
}
