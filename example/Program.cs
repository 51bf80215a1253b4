// The host: plays the Unity engine's part for the game's scripts. It builds the scenes (Scenes.cs), runs frames and
// delivers clicks, keys and car movement from typed commands, one a line on standard input; a frame runs after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "") continue;
			Console.WriteLine("> " + line);
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: " + e.Message);
			}
		}
	}

	/// <summary>Registers the scenes once and starts the game in scene 0.</summary>
	public static void Start()
	{
		if (Application.loadedLevelName == null) Scenes.Register();
		Engine.Load(0);
		Engine.Frame();
	}

	public static void Run(string _line)
	{
		string[] words = _line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		switch (words[0])
		{
			case "frames": frames = int.Parse(words[1]); break;
			case "key":
				KeyCode key = Enum.Parse<KeyCode>(words[1]);
				if (words[2] == "down") Engine.Keys.Add(key); else Engine.Keys.Remove(key);
				break;
			case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
			case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
			case "load": Engine.Load(int.Parse(words[1])); break;
			case "set": Set(Find(words[1]), words[2], words[3], words[4]); break;
			case "where":
				Transform t = Find(words[1]).transform;
				Console.WriteLine(words[1] + " position " + t.position + " rotation " + t.eulerAngles);
				break;
			case "screen":
				foreach (GameObject root in Engine.Objects.Where(g => g.transform.parent == null).ToArray()) Print(root, 0);
				break;
			default: Call(Find(words[0]), words[1], words.Skip(2).ToArray()); break;
		}
		for (int i = 0; i < frames; i++) Engine.Frame();
	}

	/// <summary>By name, an active object first; else by tag.</summary>
	static GameObject Find(string _name)
	{
		GameObject found = GameObject.Find(_name) ?? Engine.Objects.FirstOrDefault(g => g.name == _name) ?? GameObject.FindGameObjectWithTag(_name);
		if (found == null) throw new ArgumentException("no object " + _name);
		return found;
	}

	/// <summary>Calls a public method of a component on the object, as a button's click does.</summary>
	static void Call(GameObject _target, string _method, string[] _args)
	{
		foreach (Component c in _target.GetComponents<Component>())
		{
			MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == _method && x.GetParameters().Length == _args.Length);
			if (m == null) continue;
			object[] values = m.GetParameters().Select((p, i) => Convert.ChangeType(_args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
			object result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, values, null);
			if (m.ReturnType != typeof(void)) Console.WriteLine(result);
			return;
		}
		throw new ArgumentException(_target.name + " has no method " + _method);
	}

	/// <summary>Sets a field or property: numbers, true/false, or x,y,z for a vector.</summary>
	static void Set(GameObject _target, string _component, string _member, string _value)
	{
		Component c = _target.GetComponents<Component>().First(x => x.GetType().Name == _component);
		MemberInfo member = c.GetType().GetMember(_member).First();
		FieldInfo field = member as FieldInfo;
		PropertyInfo property = member as PropertyInfo;
		Type type = field != null ? field.FieldType : property.PropertyType;

		object value;
		if (type == typeof(Vector3))
		{
			float[] xyz = _value.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
			value = new Vector3(xyz[0], xyz[1], xyz[2]);
		}
		else
		{
			value = Convert.ChangeType(_value, type, CultureInfo.InvariantCulture);
		}

		if (field != null) field.SetValue(c, value); else property.SetValue(c, value);
	}

	/// <summary>The active objects, indented by depth, with their texts and slider values.</summary>
	static void Print(GameObject _go, int _depth)
	{
		if (!_go.activeSelf) return;
		Text text = _go.GetComponent<Text>();
		Slider slider = _go.GetComponent<Slider>();
		Console.WriteLine(new string(' ', _depth * 2) + _go.name + (text && text.text != null ? ": " + text.text : "") + (slider ? " = " + slider.value : ""));
		for (int i = 0; i < _go.transform.childCount; i++) Print(_go.transform.GetChild(i).gameObject, _depth + 1);
	}
}
