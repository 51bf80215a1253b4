using UnityEngine;
using KGFUtils.Settings;

/// <summary>
/// Run by the Yes button of a confirmation window.
/// </summary>
public delegate void AfterConfirmationHandler();

/// <summary>
/// The chosen race, handed from the menu to the race scene.
/// </summary>
public class BeforeRaceInfo
{
	public int RaceIndex;
	public CarClassEnum RaceClass;
	// Payouts for 1st, 2nd and 3rd place.
	public float[] PrizeCost;
	public string UserCar;
	public Color UserCarColor;
	public float UserCarTorque;
	public int LapCount;
	public int OpponentsCount;
	public bool ReverseMode;
	public string[] OpponentsCars;
	public RaceGenInfo FullData;
	public ClassRaceInfo ClassInfo;
}

/// <summary>
/// The race result, handed from the race scene back to the menu. FinishN is the 0-based place.
/// </summary>
public class AfterRaceInfo
{
	public int FinishN;
	public int RaceIndex;
	public int ClassIndex;
}

/// <summary>
/// One race of a class's table, as RaceDatabase.GenerateRaceTable builds it.
/// </summary>
public class RaceGenInfo
{
	public int TrackID;
	public bool TrackReverse;
	public int LapCount;
	public int RivalsCount;
	public float CarBoost;
	public float CarRivalTorque;
	public float CarWeight;
	public float AIWanderDistance;
	public float AICautionAmount;
	public float AISteerHelper;
	public float UserSteerHelper;
	public int StageN;
	public int RaceN;
	public RaceTypeE Type;
	public CarClassEnum Class;
	public bool Winner;
	public bool Success;
	public float PrizeCost;
}

/// <summary>
/// Car and AI values of a class. The costs are given but nothing reads them.
/// </summary>
public class ClassRaceInfo
{
	public float MinTorque;
	public float MaxTorque;
	public float Boost;
	public float Weight;
	public float AIWanderDistance;
	public float AIWanderValue;
	public float AISteerHelper;
	public float UserSteerHelper;

	public ClassRaceInfo(float _min_cost, float _max_cost, float _min_torque, float _max_torque, float _boost, float _weight,
		float _ai_wander_distance, float _ai_wander_value, float _ai_steerhelper, float _user_steerhelper)
	{
		MinTorque = _min_torque;
		MaxTorque = _max_torque;
		Boost = _boost;
		Weight = _weight;
		AIWanderDistance = _ai_wander_distance;
		AIWanderValue = _ai_wander_value;
		AISteerHelper = _ai_steerhelper;
		UserSteerHelper = _user_steerhelper;
	}
}
