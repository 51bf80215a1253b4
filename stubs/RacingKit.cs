// Stand-in for the racing kit that the race scene is built on (race manager, car, player and AI control, waypoints).
// It spawns the cars and hands them on; driving, AI and lap counting are not simulated.
using System.Collections.Generic;
using UnityEngine;

public class RaceManager : MonoBehaviour
{
	public static RaceManager instance;
	public int totalLaps;
	public int totalRacers;
	public GameObject playerCar;
	public List<GameObject> opponentCars;
	public Transform spawnpointContainer;
	public RaceWrapController WrapC;

	void Awake()
	{
		instance = this;
	}

	/// <summary>Spawns the player's car, then the opponent models in turn, one at each spawn point.</summary>
	public void WrapInit(RaceWrapController _wrap)
	{
		WrapC = _wrap;
		GameObject[] cars = new GameObject[totalRacers];
		for (int i = 0; i < totalRacers; i++)
		{
			GameObject car = (GameObject)Instantiate(i == 0 ? playerCar : opponentCars[(i - 1) % opponentCars.Count]);
			car.transform.position = spawnpointContainer.GetChild(i).position;
			if (i == 0)
			{
				car.tag = "Player";
				car.AddComponent<PlayerControl>();
			}
			else
			{
				car.tag = "Opponent";
				car.AddComponent<OpponentControl>();
			}
			cars[i] = car;
		}
		_wrap.AfterRaceBuildHandler(cars);
	}
}

public class Car_Controller : MonoBehaviour
{
	public AnimationCurve EngineSoundCurve;
	public ClassRaceInfo CarClassInfo;
	public float boost;
	public float engineTorque;
	public float steerHelper;
	public bool reversing;
	public float currentSpeed;
}

public class PlayerControl : MonoBehaviour
{
	public bool useMobileControl;
}

public class OpponentControl : MonoBehaviour
{
	public float maxWanderDistance;
	public float cautionAmount;
	public bool setRandomWander = true;
}

public class WaypointCircuit : MonoBehaviour { }

/// <summary>Shadows and reflections are not drawn here.</summary>
public class CarShadowReflectionControl : MonoBehaviour
{
	public void Init() { }
}
