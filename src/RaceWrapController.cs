/*
 * Sets up a race scene from the BeforeRaceInfo left in MiddleSceneData and reports the outcome.
 * Awake loads the chosen prefabs into RaceManager, and AfterRaceBuildHandler tunes each car passed
 * to it, treating any car not tagged Opponent as the user's. SetFinishRank turns the finish place
 * into a prize and an AfterRaceInfo, and the best-time methods keep records in PlayerPrefs under a
 * key per level, direction and class.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RaceWrapController : MonoBehaviour 
{
	public UIWrapController UIWrap;

	public WaypointCircuit Path;

	public Transform NormalSpawnPoints,ReverseSpawnPoints;

	public Color[] RivalsCarColors;

    public Text UserSteerHelperLabel;
    public Slider UserSteerHelperSlider;

    BeforeRaceInfo BeforeRaceData;
    public AnimationCurve EngineSoundCurve;

    private Car_Controller UserCarController;

	void Awake()
	{
		LoadRaceData ();

        GameObject.Find("EventSystem").GetComponent<TouchInputModule>().enabled = false;

	}
	
	public void LoadRaceData()
	{
		UIWrap = gameObject.GetComponent<UIWrapController>();
		UIWrap.Init();

		BeforeRaceData = MiddleSceneData.BeforeRaceData ;

		// Without data, only the UI is initialised and RaceManager is left unconfigured.
		if(BeforeRaceData == null)return;

		RaceManager.instance.totalLaps = BeforeRaceData.LapCount;
		// One slot per opponent plus the user.
		RaceManager.instance.totalRacers = BeforeRaceData.OpponentsCount + 1;		

		List<GameObject> car_models_all = new List<GameObject>();
		List<GameObject> car_models_ai = new List<GameObject>();

		// Prefabs come from Resources/URPlayerCars by name; Resources.Load returns null for a
		// missing name.
		GameObject car_model = ( GameObject ) Resources.Load( "URPlayerCars/" + BeforeRaceData.UserCar,typeof(GameObject) );
		
		car_models_all.Add(car_model);

		for(int i = 0 ; i < BeforeRaceData.OpponentsCars.Length ; i++)
		{
			GameObject carGO = (GameObject)Resources.Load("URPlayerCars/" + BeforeRaceData.OpponentsCars[i], typeof(GameObject));

			car_models_all.Add(carGO);
			car_models_ai.Add(carGO);

		}

		RaceManager.instance.playerCar = car_model;
		RaceManager.instance.opponentCars = car_models_ai;

		RaceManager.instance.spawnpointContainer = NormalSpawnPoints;

		RaceManager.instance.WrapInit(this);

		UIWrap.UpdateBestTime();
	}

    public void ChangeSteerHelperSliderValue(float _value)
    {
        // The argument is overwritten by the slider's value; UserCarController is set only in
        // AfterRaceBuildHandler, so this must run after the cars are built.
        _value = UserSteerHelperSlider.value;
        UserSteerHelperLabel.text = _value.ToString();
        UserCarController.steerHelper = _value;
    }


	public void AfterRaceBuildHandler(GameObject[] _cars)
	{
		if(BeforeRaceData != null)
		{
			for(int i = 0 ; i < _cars.Length; i++)
			{
				GameObject car_go = _cars[i];
				Transform car_transform = car_go.transform;

				Car_Controller cc = car_go.GetComponent<Car_Controller>();
				Rigidbody rb = car_go.GetComponent<Rigidbody>();

                cc.EngineSoundCurve = EngineSoundCurve;


                cc.CarClassInfo = BeforeRaceData.ClassInfo;
                

				rb.mass = BeforeRaceData.FullData.CarWeight;
				cc.boost = BeforeRaceData.FullData.CarBoost;

				Transform shadow_trans = car_transform.FindChild("shadow");
				Vector3 shadow_pos = shadow_trans.localPosition;
				shadow_pos.y +=0.04f;

				shadow_trans.localPosition= shadow_pos;

				Transform body_transform = car_transform.FindChild("body");
				MeshRenderer body_mesh_renderer = body_transform.gameObject.GetComponent<MeshRenderer>();

				// Any car without the Opponent tag is treated as the user's car and gets the
				// user's torque, steer helper and colour.
				if(car_go.tag != "Opponent")
				{		
                    Debug.Log("BeforeRaceData.UserCarTorque " + BeforeRaceData.UserCarTorque);

                    UserCarController = cc;

					cc.engineTorque = BeforeRaceData.UserCarTorque;

					car_go.GetComponent<PlayerControl>().useMobileControl = true;

					cc.steerHelper = BeforeRaceData.FullData.UserSteerHelper;
				
					// .material gives each renderer its own material instance, so tinting one car
					// leaves the others' shared material untouched.
					body_mesh_renderer.material.color = BeforeRaceData.UserCarColor;

				}else
				{

					// The int RandomRange excludes its upper bound, so every colour index can be
					// picked.
					body_mesh_renderer.material.color = RivalsCarColors[Random.RandomRange(0,RivalsCarColors.Length)];


					cc.engineTorque = BeforeRaceData.FullData.CarRivalTorque;
					OpponentControl oc = car_go.GetComponent<OpponentControl>();

                    Debug.Log("BeforeRaceData.FullData.AIWanderDistance " + BeforeRaceData.FullData.AIWanderDistance);
                    Debug.Log("BeforeRaceData.FullData.AICautionAmount " + BeforeRaceData.FullData.AICautionAmount);

					// Jitters the class wander distance per car: 0.75 becomes somewhere in 0.25 to
					// 1.25.
					oc.maxWanderDistance = BeforeRaceData.FullData.AIWanderDistance + Random.Range(-0.5f,0.5f);
					oc.cautionAmount = BeforeRaceData.FullData.AICautionAmount;

					cc.steerHelper = BeforeRaceData.FullData.AISteerHelper;

					oc.setRandomWander = false;


				}

				// WheelFrictionCurve is a struct, so the copy is edited and assigned back; the
				// rear-left curve is written to both rear wheels.
				WheelFrictionCurve rear_friction = car_transform.FindChild("WheelColliders").FindChild("WC_RL").GetComponent<WheelCollider>().sidewaysFriction;

				rear_friction.extremumSlip = 0.07f;

				car_transform.FindChild("WheelColliders").FindChild("WC_RL").GetComponent<WheelCollider>().sidewaysFriction = rear_friction;
                car_transform.FindChild("WheelColliders").FindChild("WC_RR").GetComponent<WheelCollider>().sidewaysFriction = rear_friction;

                car_go.AddComponent<CarShadowReflectionControl>().Init();
			}
		}
	}



	public void SetFinishRank(int _rank)
	{

		// Converts the 1-based place to 0-based: second place becomes 1 and earns PrizeCost[1],
		// half the winner's prize; fourth and below earn 0.
		_rank--;

		AfterRaceInfo after_race_info = new AfterRaceInfo();
		after_race_info.FinishN = _rank;
		after_race_info.RaceIndex = BeforeRaceData.RaceIndex;
		after_race_info.ClassIndex = (int)BeforeRaceData.FullData.Class;

		float earned_cost = 0;

		if(_rank<3)
		{
			earned_cost = BeforeRaceData.PrizeCost[_rank];
		}

		UIWrap.FillRaceResultsPanel(_rank==0,earned_cost);
		MiddleSceneData.AfterRaceData = after_race_info;
    }


	public bool CheckSaveBestTime(float _time)
	{
		float prev_best_time = GetBestTime();
		// A stored 0 means no record yet, so any time is saved; otherwise only a faster time
		// replaces it.
		if(prev_best_time == 0 || prev_best_time > _time)
		{
			// Must match the key built in GetBestTime: "BestTime", the level name, the reverse
			// flag as True or False, then the class name.
			string key_for_save = "BestTime" + Application.loadedLevelName.ToString() + BeforeRaceData.ReverseMode.ToString() + BeforeRaceData.RaceClass.ToString();
			PlayerPrefs.SetFloat(key_for_save,_time);
			PlayerPrefs.Save();
			return true;
		}
		return false;
	}

	public float GetBestTime()
	{
		if(BeforeRaceData == null)return 0;

		string key_to_load = "BestTime" + Application.loadedLevelName.ToString() + BeforeRaceData.ReverseMode.ToString() + BeforeRaceData.RaceClass.ToString();
		return PlayerPrefs.GetFloat(key_to_load,0);
	}

	




}
