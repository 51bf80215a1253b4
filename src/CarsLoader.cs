using System.Linq;
using UnityEngine;

/// <summary>
/// The garage: shows the current car's model and its UI, and buys, upgrades and paints cars.
/// </summary>
public class CarsLoader : MonoBehaviour
{
	// The price of a new colour, in thousands.
	public float PaintPrice = 1f;

	GameController GameControl;
	GameObject CarModel;

	CarInfo CurrentCar
	{
		get { return CarsDatabase.Cars[GameControl.Data.CurrentCar]; }
	}

	int CurrentLevel
	{
		get { return GameControl.Data.CarLevels[GameControl.Data.CurrentCar]; }
		set { GameControl.Data.CarLevels[GameControl.Data.CurrentCar] = value; }
	}

	public void Init(GameController _game_c)
	{
		GameControl = _game_c;
		ShowCar();
	}

	// Replaces the model in the garage with the current car's, in its saved colour.
	void ShowCar()
	{
		if (CarModel) Destroy(CarModel);
		CarModel = (GameObject)Instantiate(Resources.Load("URPlayerCars/" + GetCurrentCarName(), typeof(GameObject)));
		CarModel.transform.parent = transform;
		ChangeCarColor(GetCurrentCarColor());
		UpdateCarUI();
	}

	public void UpdateCarUI()
	{
		UIController ui = GameControl.UIControl;
		if (CurrentLevel > 0)
		{
			ui.SetCarUpgradedLevel(CurrentLevel);
			ui.UpdateUpgradeButton(CurrentLevel < 5);
		}
		else
		{
			ui.SetCarPrice(CurrentCar.Price);
		}
		ui.SetCarClass(CurrentCar.Class);
		ui.SetCarParamsLines(CurrentCar.Params);
		ui.UpdateArrow(GameControl.Data.CurrentCar > 0, GameControl.Data.CurrentCar < CarsDatabase.Cars.Length - 1);
		ui.SetPlayerMoney(GameControl.Data.Money);
		ui.SetPlayerCarsCount(GameControl.Data.CarLevels.Count(l => l > 0));
	}

	public void SwitchCar(int _step)
	{
		int next = GameControl.Data.CurrentCar + _step;
		if (next < 0 || next >= CarsDatabase.Cars.Length) return;

		GameControl.Data.CurrentCar = next;
		GameControl.SaveData();
		ShowCar();
	}

	// The Yes button closes every window after its handler, so the money is checked here, before.
	void OpenPaymentWindow(string _title, string _text, float _price)
	{
		if (GameControl.Data.Money >= _price)
		{
			GameControl.UIControl.OpenConfirmationWindow(_title, _text, _price);
		}
		else
		{
			GameControl.UIControl.OpenInformationWindow("NoMoneyTitle", "NoMoneyText");
		}
	}

	void Pay(float _price)
	{
		GameControl.ChangeMoney(-_price);
		GameControl.SaveData();
		UpdateCarUI();
	}

	public void OpenBuyCarWindow()
	{
		OpenPaymentWindow("BuyCarTitle", "BuyCarText", CurrentCar.Price);
	}

	public void BuyCar()
	{
		CurrentLevel = 1;
		Pay(CurrentCar.Price);
	}

	public void OpenUpgradeWindow()
	{
		OpenPaymentWindow("UpgradeCarTitle", "UpgradeCarText", CurrentCar.UpgradePrice);
	}

	public void UpgradeCar()
	{
		CurrentLevel++;
		Pay(CurrentCar.UpgradePrice);
	}

	public void OpenPaintPanel()
	{
		GameControl.UIControl.OpenPaintPanel(PaintPrice);
		GameControl.UIControl.SetPaintSlidersValues(GetCurrentCarColor());
	}

	// A preview on the model; the saved colour changes only when the paint is paid.
	public void ChangeCarColor(Color _color)
	{
		CarModel.transform.FindChild("body").GetComponent<MeshRenderer>().material.color = _color;
	}

	public void OpenPaintConfirmationWindow()
	{
		OpenPaymentWindow("PaintCarTitle", "PaintCarText", PaintPrice);
	}

	public void PaintSuccessHandler()
	{
		GameControl.Data.CarColors[GameControl.Data.CurrentCar] = GameControl.UIControl.GetPaintSlidersValues();
		ChangeCarColor(GetCurrentCarColor());
		GameControl.UIControl.ClosePaintPanel();
		Pay(PaintPrice);
	}

	public void ReturnOldCarColor()
	{
		ChangeCarColor(GetCurrentCarColor());
		// ClosePaintPanel shows every child of the panels again; the car's UI puts them right.
		UpdateCarUI();
	}

	public string GetCurrentCarName()
	{
		return CurrentCar.Name;
	}

	public Color GetCurrentCarColor()
	{
		return GameControl.Data.CarColors[GameControl.Data.CurrentCar];
	}

	// Each upgrade level past the first adds a tenth of the car's torque.
	public float GetCurrentCarTorque()
	{
		return CurrentCar.Torque * (1f + 0.1f * (CurrentLevel - 1));
	}

	public void OpenRaceGridPanel()
	{
		GameControl.UIControl.RacePanelControl.CreateRaceGrid(GameControl.RacesDB.GenerateRaceTable(CurrentCar.Class));
	}
}
