/*
 * Holds the fixed table of garage cars and lists the names of one class's cars. GameData stores
 * per-car levels and colours by row index, so changing the rows' order or count changes what a
 * save means.
 */
using System.Linq;
using KGFUtils.Settings;

public class CarInfo
{
	// The model's prefab under Resources "URPlayerCars/".
	public string Name;
	/// <summary>
	/// Picks the race table that OpenRaceGridPanel generates for this car.
	/// </summary>
	public CarClassEnum Class;
	// Prices are in thousands, as the money is.
	public float Price;
	public float UpgradePrice;
	/// <summary>
	/// Base value; GetCurrentCarTorque adds a tenth per level past the first, so Hatch01 at level 3
	/// gives 700 * 1.2 = 840.
	/// </summary>
	public float Torque;
	// Parameter bar values, 0..1, in CarParamsLabels order.
	public float[] Params;

	public CarInfo(string _name, CarClassEnum _class, float _price, float _upgrade_price, float _torque, float[] _params)
	{
		Name = _name;
		Class = _class;
		Price = _price;
		UpgradePrice = _upgrade_price;
		Torque = _torque;
		Params = _params;
	}
}

/// <summary>
/// The cars of the garage, in the order they are browsed; a new game owns the first.
/// </summary>
public class CarsDatabase
{
	/// <summary>
	/// GameData.Load marks row 0 as owned in a new game, so moving rows changes the starting car.
	/// </summary>
	public static CarInfo[] Cars = {
		new CarInfo(_name:"Hatch01", _class:CarClassEnum.HotHatch, _price:0, _upgrade_price:1, _torque:700, _params:new float[]{0.3f, 0.4f, 0.6f, 0.5f}),
		new CarInfo(_name:"Hatch02", _class:CarClassEnum.HotHatch, _price:8, _upgrade_price:1.5f, _torque:760, _params:new float[]{0.35f, 0.45f, 0.65f, 0.5f}),
		new CarInfo(_name:"Sport01", _class:CarClassEnum.Sportcars, _price:25, _upgrade_price:3, _torque:850, _params:new float[]{0.5f, 0.55f, 0.7f, 0.6f}),
		new CarInfo(_name:"Sport02", _class:CarClassEnum.Sportcars, _price:40, _upgrade_price:4, _torque:900, _params:new float[]{0.55f, 0.6f, 0.75f, 0.65f}),
		new CarInfo(_name:"Muscle01", _class:CarClassEnum.Musclecars, _price:80, _upgrade_price:8, _torque:1000, _params:new float[]{0.7f, 0.75f, 0.5f, 0.55f}),
		new CarInfo(_name:"Muscle02", _class:CarClassEnum.Musclecars, _price:110, _upgrade_price:10, _torque:1100, _params:new float[]{0.75f, 0.8f, 0.55f, 0.6f}),
		new CarInfo(_name:"Super01", _class:CarClassEnum.Supercars, _price:180, _upgrade_price:15, _torque:1200, _params:new float[]{0.85f, 0.9f, 0.8f, 0.8f}),
		new CarInfo(_name:"Super02", _class:CarClassEnum.Supercars, _price:250, _upgrade_price:20, _torque:1300, _params:new float[]{0.95f, 1f, 0.85f, 0.9f})
	};

	public string[] GetCarsByClass(CarClassEnum _class)
	{
		// Keeps table order; a class with no cars gives an empty array.
		return Cars.Where(c => c.Class == _class).Select(c => c.Name).ToArray();
	}
}
