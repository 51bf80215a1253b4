/*
 * Holds per-class race tuning and builds the race table for a car class. Init must run first: it
 * stores the GameController and fills the static ClassInfo that the other methods read.
 * GenerateRaceTable lays out 30 races, 5 stages of 6, from that tuning and the saved places, and
 * keeps the list; FillBeforeRaceInfo picks one by index, writes it to MiddleSceneData and asks
 * GameControl to load the race.
 */
using UnityEngine;
using System.Collections.Generic;
using KGFUtils.Settings;

public enum RaceTypeE
{
	Group,
	Qualification,
	Final,
};

public class TrackInfo
{
	public int Index;
	public float Length;

	public TrackInfo(int _index,float _length)
	{
		Index = _index;
		Length = _length;
	}
}
public class RaceDatabase : MonoBehaviour {

	private GameController GameControl;
	public static TrackInfo[] Tracks = {new TrackInfo(0,3.62f),new TrackInfo(1,3.12f),new TrackInfo(2,3.06f)}; 
	public static Dictionary<CarClassEnum,ClassRaceInfo > ClassInfo;

	private List<RaceGenInfo> RacesInfo;

	public void Init(GameController _game_c)
	{
		GameControl = _game_c;

		// A fresh dictionary each call, so calling Init again replaces rather than duplicates the
		// entries.
		ClassInfo = new Dictionary<CarClassEnum, ClassRaceInfo> ();

		ClassInfo.Add (CarClassEnum.HotHatch,new ClassRaceInfo (
			_min_cost:500,
			_max_cost:400,
			_min_torque:650,
			_max_torque:1000,
			_boost:2.5f,
			_weight:70,
			_ai_wander_distance:0.75f,
			_ai_wander_value:0f,
			_ai_steerhelper:0.4f,	
			_user_steerhelper:0.8f
		));

		ClassInfo.Add (CarClassEnum.Sportcars,new ClassRaceInfo (
			_min_cost:1000,
			_max_cost:500,
			_min_torque:800,
			_max_torque:1000,
			_boost:1.8f,
			_weight:70,
			_ai_wander_distance:0.75f,
			_ai_wander_value:0.1f,
			_ai_steerhelper:0.5f,	
			_user_steerhelper:0.65f
		));

		ClassInfo.Add (CarClassEnum.Musclecars,new ClassRaceInfo (
			_min_cost:3000,
			_max_cost:600,
			_min_torque:850,
			_max_torque:1500,
			_boost:0.5f,
			_weight:70,
			_ai_wander_distance:1f,
			_ai_wander_value:0.4f,
			_ai_steerhelper:0.6f,	
			_user_steerhelper:0.7f
		));

		ClassInfo.Add (CarClassEnum.Supercars,new ClassRaceInfo (
			_min_cost:5000,
			_max_cost:600,
			_min_torque:1000,
			_max_torque:1000,
			_boost:0.5f,
			_weight:70,
			_ai_wander_distance:1f,
			_ai_wander_value:0.8f,
			_ai_steerhelper:0.5f,	
			_user_steerhelper:0.7f
		));
	}

	//генерация списка гонок для класса
	public List<RaceGenInfo> GenerateRaceTable(CarClassEnum _class)
	{
		// Replaced on each call; FillBeforeRaceInfo indexes whatever table was built last.
		RacesInfo = new List<RaceGenInfo>();

		// One row per class, indexed by the class's enum value, with one base prize per stage.
		List<float[]> race_costs_sets = new List<float[]>{
			new  float[]{10000,14000,17000,20000,22000},
			new  float[]{20000,25000,31000,39000,45000},
			new  float[]{52000,70000,85000,109000,134000},
			new  float[]{75000,87000,100000,120000,148000}
		};

		// Indexed [class][race]; each inner array needs at least 30 entries, and a value above
		// zero is the saved finishing place.
		List<int[]> race_states = GameControl.Data.RaceStates;

		ClassRaceInfo class_race_info = ClassInfo[_class];

		for(int stage_n = 0 ; stage_n < 5 ; stage_n++ )
		{
			for(int race_n = 0 ; race_n < 6; race_n ++ )
			{
				int race_index = stage_n*6+race_n;
				int class_index = (int)_class;	

				float race_progress_rel = race_index/30f;

				float car_boost = class_race_info.Boost;
				// Interpolates MinTorque to MaxTorque by progress, then adds 20%: for HotHatch
				// race 15, (650 + 350 × 0.5) × 1.2 = 990.
				float car_rival_torque = (class_race_info.MinTorque + (class_race_info.MaxTorque-class_race_info.MinTorque)*race_progress_rel)*1.2f;
				float car_weight = class_race_info.Weight;

				int track_id = 0;
				int lap_count = 2;
	
				if(race_n >1 && race_n < 5)
				{
					lap_count = 2;
				}else
				if(race_n == 5)
				{
					lap_count = 1;
				}

				// From stage 1 on, a race gets one more lap when its race number equals stage+1 or
				// its index is a multiple of 4: race 8 (stage 1, race 2) goes to 3 laps, and final
				// 29 (stage 4) goes from 1 to 2.
				if((race_n == stage_n+1) || (race_index % 4 == 0))
				{	
					if(race_index > 5)
					{
						lap_count ++;
					}

				}

				if(lap_count >3)
				{
					lap_count = 3;
				}

				int opp_count = 3;
				if(race_n == 0)
				{
					opp_count = 3;
				}else
				if(race_n == 5)
				{
					opp_count = 1;
					if(stage_n == 1 || stage_n == 3)
					{
						opp_count++;
					}
				}

				RaceTypeE race_type = RaceTypeE.Group;

				if(race_n == 0)
				{
					race_type = RaceTypeE.Qualification;
				}

				if(race_n == 5)
				{
					race_type = RaceTypeE.Final;
				}

				bool is_winner = false;
				bool is_success = false;

				if(race_states[class_index][race_index] > 0)
				{
					int place = race_states[class_index][race_index];
					
					if(place == 1)
					{
						is_winner = true;
					}else
					if((race_type == RaceTypeE.Qualification && place < 4) || (race_type == RaceTypeE.Group  && place < 4))
					{
						is_success = true;
					}
				}
				float cost = race_costs_sets[class_index][stage_n];
				if(race_type == RaceTypeE.Qualification)
				{
					cost*=0.1f;
				}else
				if(race_type == RaceTypeE.Final)
				{
					cost*=0.35f;
				}else
				{
					// Group races 1 to 4 pay 15%, 20%, 25% and 30% of the stage base: class 1,
					// stage 2, race 3 gives 31000 × 0.25 = 7750.
					cost*= 0.15f + (race_n-1)*0.05f;
				}


				// A race already won pays half and one already passed three quarters, so the 7750
				// above drops to 3875 after a win.
				if(is_winner)
				{
					cost*=0.5f;
				}else
				if(is_success)
				{
					cost*=0.75f;
				}
	
				RaceGenInfo race_info = new RaceGenInfo();
				
				if(track_id > 2)
				{
					track_id -=3;
					race_info.TrackReverse = true;
				}

				race_info.TrackID = track_id;
				race_info.LapCount = lap_count;
                race_info.RivalsCount = opp_count;
				race_info.CarBoost = car_boost;
				race_info.CarRivalTorque = car_rival_torque;
				race_info.CarWeight = car_weight;
				
				race_info.AIWanderDistance = class_race_info.AIWanderDistance;
				race_info.AICautionAmount = class_race_info.AIWanderValue;
				race_info.AISteerHelper = class_race_info.AISteerHelper;
				race_info.UserSteerHelper = class_race_info.UserSteerHelper;
				
				race_info.StageN = stage_n;
				race_info.RaceN = race_n;
				race_info.Type = race_type;

				race_info.Class = _class;

				race_info.Winner = is_winner;
				race_info.Success = is_success;

				race_info.PrizeCost = cost;

				RacesInfo.Add(race_info);
	
			}
		}
		return RacesInfo;
	}

	public void FillBeforeRaceInfo(int _id)
	{
		Debug.Log(_id);
		BeforeRaceInfo before_race_info = new BeforeRaceInfo();

		// _id is stage × 6 + race in the table from the last GenerateRaceTable call.
		RaceGenInfo race_info = RacesInfo[_id];

		before_race_info.RaceIndex = _id;

		before_race_info.RaceClass = race_info.Class;
		// Prizes for places one to three: full, half and quarter; SetFinishRank indexes this array
		// by the 0-based place.
		before_race_info.PrizeCost = new float[]{race_info.PrizeCost,race_info.PrizeCost/2,race_info.PrizeCost/4};

		before_race_info.UserCar = GameControl.CarsLoader.GetCurrentCarName();
		before_race_info.UserCarColor  = GameControl.CarsLoader.GetCurrentCarColor();
		before_race_info.UserCarTorque = GameControl.CarsLoader.GetCurrentCarTorque();

		before_race_info.LapCount = race_info.LapCount;
		before_race_info.OpponentsCount = race_info.RivalsCount;

		before_race_info.ReverseMode = race_info.TrackReverse;

		before_race_info.OpponentsCars = GameControl.CarsDB.GetCarsByClass(race_info.Class);
		before_race_info.FullData  = race_info;
		before_race_info.ClassInfo = ClassInfo[race_info.Class];

		MiddleSceneData.BeforeRaceData = before_race_info;
		// Cleared so no result from an earlier race remains when the race scene loads.
		MiddleSceneData.AfterRaceData = null;

		GameControl.LoadRace();
	}
}
