// The game's scenes, built in code as the scene files would hold them: scene 0, the garage menu, and a race scene for
// each track. Objects carrying one of the game's scripts are named after it; every other object that a field needs is
// named after the field (array items with their index). The car models are blank placeholder prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Scenes
{
	static Dictionary<string, int> Lengths = new Dictionary<string, int> {
		{ "Arrows", 2 }, { "ParamsLines", 4 }, { "CW_ButtonsLabels", 2 }, { "PaintSliders", 3 }, { "RaceInfoLabels", 5 },
		{ "CarInfoLabels", 2 }, { "CarParamsLabels", 4 }, { "MainButtonsLabels", 4 }, { "RacePanelButtonsLabels", 2 },
		{ "PaintPanelButtonsLabels", 2 }, { "PaintPanelsLabels", 3 }, { "PlayersDataLabels", 2 }, { "StartTextLabels", 3 },
		{ "PauseMenuLabels", 4 }, { "RaceResultsPanelLabels", 4 }
	};

	public static void Register()
	{
		foreach (CarInfo car in CarsDatabase.Cars) Resources.Register("URPlayerCars/" + car.Name, CarModel(car.Name));
		Engine.AddScene(0, "Menu", Menu);
		for (int i = 1; i <= RaceDatabase.Tracks.Length; i++) Engine.AddScene(i, "Track" + i, Race);
	}

	static void Menu()
	{
		GameController game = Script<GameController>(null);
		UIController ui = game.UIControl = Script<UIController>(null);
		ui.StaticLabels = Script<UISystemLabels>(ui.transform);
		UI_RacePanelController races = ui.RacePanelControl = Script<UI_RacePanelController>(ui.transform);
		game.EventControl = Script<UIEventConroller>(null);
		game.CarsLoader = Script<CarsLoader>(null);
		game.RacesDB = Script<RaceDatabase>(null);
		game.ExControl = Script<ExternalController>(null);
		Script<EventSystem>(null);

		Fill(ui, "LeftTopPanel: PlayerMoney PlayerCarsCount; MiddleTopPanel: ClassText ParamsLines; MiddleTopPanel/PriceBox: Price;"
			+ " MiddleTopPanel/UpgradeLevelBox: UpgradeLevel; RightTopPanel: StartRaceButton UpgradeButton PaintButton BuyButton;"
			+ " PaintPanel: PaintPriceLabel PaintSliders; RateWindowGO: RateWindowRateButtonsParentGO RateWindowCloseButtonGO"
			+ " RateWindowTitle RateWindowText; RateWindowCloseButtonGO: RateWindowCloseButtonText;"
			+ " InformationWindow: IW_Title IW_Text; ConfirmationWindow: CW_Title CW_Text CW_ButtonsLabels");
		Fill(races, "RacePanelGO: ClassName FirstStageTF StarRaceButton RaceInfoPanel; RaceInfoPanel: RaceInfoLabels");
		Fill(ui.StaticLabels, "MiddleTopPanel: CarInfoLabels CarParamsLabels; RightTopPanel: MainButtonsLabels;"
			+ " RacePanelGO: RacePanelButtonsLabels; PaintPanel: PaintPanelButtonsLabels PaintPanelTextLabel PaintPanelsLabels;"
			+ " LeftTopPanel: PlayersDataLabels; RaceInfoPanel: RaceInfoLabels; InformationWindow: IW_ContinueLabel;"
			+ " SmallLoadingWindow: SLW_Text; FullLoadingWindow: FLW_Text; StartTextWindow: StartTextLabels");

		// The race grid's templates: a stage with its title and one race item.
		Add<Text>("Title", races.FirstStageTF);
		GameObject item = Go("RaceItem", races.FirstStageTF);
		item.AddComponent<Image>();
		item.AddComponent<Button>();
		item.AddComponent<UI_RaceItemWrapper>().EventControl = game.EventControl;
		foreach (string label in new[] { "ResultLabel", "Type", "CircleCount", "Cost" }) Add<Text>(label, item.transform);
		Add<Image>("BlockImage", item.transform).enabled = false;

		Hide("StartTextWindow PaintPanel RateWindowGO SmallLoadingWindow FullLoadingWindow InformationWindow ConfirmationWindow RacePanelGO");
	}

	static void Race()
	{
		// First, so that RaceManager.instance is set when RaceWrapController wakes.
		Script<RaceManager>(null);
		Script<EventSystem>(null).gameObject.AddComponent<TouchInputModule>();
		Script<PlayerCamera>(null).gameObject.AddComponent<Camera>();

		RaceWrapController wrap = Script<RaceWrapController>(null);
		wrap.UIWrap = wrap.gameObject.AddComponent<UIWrapController>();
		wrap.RivalsCarColors = new[] { new Color(0.8f, 0.1f, 0.1f), new Color(0.1f, 0.2f, 0.8f), new Color(0.9f, 0.8f, 0.1f) };
		Fill(wrap, "");
		Fill(wrap.UIWrap, "RootPanel: CurrentLapTimeLabel PrevLapTimeLabel BestLapTimeLabel TotalTimeLabel PositionLabel LapLabel"
			+ " CurrentSpeedLabel MaxSpeedLabel WrongwayText RaceInfoText; PauseWindowGO: PauseMenuLabels;"
			+ " LoadingWindowGO: LoadingWindowText; RaceResultsPanel: RaceResultsPanelLabels");

		// Two columns of four places, one behind the other.
		for (int i = 0; i < 4; i++)
		{
			Go("SpawnPoint" + i, wrap.NormalSpawnPoints).transform.localPosition = new Vector3(i % 2 * 4, 0, -i * 6);
			Go("SpawnPoint" + i, wrap.ReverseSpawnPoints).transform.localPosition = new Vector3(i % 2 * 4, 0, i * 6);
		}
		Hide("PauseWindowGO LoadingWindowGO");
	}

	static GameObject CarModel(string _name)
	{
		GameObject car = Go(_name, null);
		car.AddComponent<Rigidbody>();
		car.AddComponent<Car_Controller>();
		// The engine sound, which the loading window turns off.
		car.AddComponent<AudioSource>();
		Go("shadow", car.transform);
		Add<MeshRenderer>("body", car.transform);
		Transform wheels = Go("WheelColliders", car.transform).transform;
		Add<WheelCollider>("WC_RL", wheels);
		Add<WheelCollider>("WC_RR", wheels);
		return car;
	}

	static GameObject Go(string _name, Transform _parent)
	{
		GameObject go = new GameObject(_name);
		go.transform.parent = _parent;
		return go;
	}

	static T Add<T>(string _name, Transform _parent) where T : Component
	{
		return Go(_name, _parent).AddComponent<T>();
	}

	static T Script<T>(Transform _parent) where T : Component
	{
		return Add<T>(typeof(T).Name, _parent);
	}

	static void Hide(string _names)
	{
		foreach (string name in _names.Split(' ')) Engine.Objects.First(g => g.name == name).SetActive(false);
	}

	/// <summary>
	/// Gives each unset public field of the component an object named after it, under the object that _places names
	/// for it ("Parent: Field Field; Parent/Child: Field"; a missing parent is made), else under the component's own.
	/// Object fields come first, as they are the panels that the others stand in; one made already as a parent is kept.
	/// </summary>
	static void Fill(Component _c, string _places)
	{
		Dictionary<string, string> parents = new Dictionary<string, string>();
		foreach (string place in _places.Split(';', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = place.Split(':');
			foreach (string field in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries)) parents[field] = parts[0].Trim();
		}

		foreach (FieldInfo f in _c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => Element(f) != typeof(GameObject)))
		{
			Type type = Element(f);
			if (f.GetValue(_c) != null || (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))) continue;

			string path;
			Transform parent = parents.TryGetValue(f.Name, out path) ? Parent(path, _c.transform) : _c.transform;
			if (!f.FieldType.IsArray)
			{
				f.SetValue(_c, Make(type, f.Name, parent));
				continue;
			}
			Array items = Array.CreateInstance(type, Lengths[f.Name]);
			for (int i = 0; i < items.Length; i++) items.SetValue(Make(type, f.Name + i, parent), i);
			f.SetValue(_c, items);
		}
	}

	static Type Element(FieldInfo _f)
	{
		return _f.FieldType.IsArray ? _f.FieldType.GetElementType() : _f.FieldType;
	}

	static object Make(Type _type, string _name, Transform _parent)
	{
		GameObject made = Engine.Objects.FirstOrDefault(g => g.name == _name);
		if (_type == typeof(GameObject) && made) return made;
		GameObject go = Go(_name, _parent);
		if (_type == typeof(GameObject)) return go;
		return typeof(Transform).IsAssignableFrom(_type) ? go.transform : go.AddComponent(_type);
	}

	static Transform Parent(string _path, Transform _root)
	{
		Transform t = _root;
		foreach (string name in _path.Split('/'))
		{
			GameObject found = Engine.Objects.FirstOrDefault(g => g.name == name);
			t = found ? found.transform : Go(name, t).transform;
		}
		return t;
	}
}
