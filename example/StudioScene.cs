// The engine's part: the editor scenes that shoot the icons, a camera with the Studio (cars) or
// TireStudio (tires) component and the carPos object the model is shown on.
//   dotnet run --project example -- studio|tirestudio
using System;
using System.IO;
using UnityEngine;

public static class StudioScene
{
	public static void build()
	{
		Studio studio = stage().AddComponent<Studio>();
		studio.cars = Array.ConvertAll(Catalogue.cars().ToArray(), car => car.model);
	}

	public static void buildTires()
	{
		stage().AddComponent<TireStudio>().cars = Catalogue.tireFolders;
	}

	static GameObject stage()
	{
		GameObject cameraGO = Build.obj("Main Camera");
		cameraGO.tag = "MainCamera";
		cameraGO.AddComponent<Camera>();
		cameraGO.transform.position = new Vector3(0f, 1.5f, -6f);
		Build.obj("carPos");
		Build.add<PlateRenderer>("PlateRenderer");
		return cameraGO;
	}

	/// <summary>
	/// Studio dresses each car in the tires named after it, so the studio's Resources hold a tire
	/// model per car.
	/// </summary>
	public static void registerCarTires()
	{
		foreach (CarData car in Catalogue.cars())
		{
			string model = car.model;
			Resources.Register("Tires/" + model + "/model", Host.Prefab(delegate { return Build.add<MeshRenderer>("tire_" + model).gameObject; }));
		}
	}

	/// <summary>
	/// Shoots every model's icon in turn (Space, then RightArrow for the next one) in a new
	/// temporary folder, which TireStudio needs to hold Assets/Resources/Tires/&lt;name&gt;/.
	/// </summary>
	public static int run(bool tires)
	{
		Catalogue.registerPrefabs();
		Catalogue.createUserData();
		registerCarTires();
		string folder = Path.Combine(Path.GetTempPath(), "game-studio", Guid.NewGuid().ToString("N"));
		foreach (string tire in Catalogue.tireFolders)
			Directory.CreateDirectory(Path.Combine(folder, "Assets", "Resources", "Tires", tire));
		string previous = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(folder);
		try
		{
			Host.LoadScene(tires ? (Action)buildTires : build);
			Host.Step();
			int count = tires ? Catalogue.tireFolders.Length : Catalogue.cars().Count;
			for (int i = 0; i < count; i++)
			{
				press(KeyCode.Space);
				press(KeyCode.RightArrow);
			}
			Console.WriteLine("icons written in {0}:", folder);
			foreach (string file in Directory.GetFiles(folder, "*.png", SearchOption.AllDirectories))
				Console.WriteLine("  {0} ({1} bytes)", Path.GetRelativePath(folder, file), new FileInfo(file).Length);
		}
		finally
		{
			Directory.SetCurrentDirectory(previous);
		}
		foreach (Exception e in Host.Exceptions)
			Console.Error.WriteLine(e);
		return Host.Exceptions.Count == 0 ? 0 : 1;
	}

	/// <summary>
	/// A key pressed for one frame and released the next, when the studios read it.
	/// </summary>
	public static void press(KeyCode key)
	{
		Host.SetKey(key, true);
		Host.Step();
		Host.SetKey(key, false);
		Host.Step();
	}
}
