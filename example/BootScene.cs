// The engine's part: the boot scene, as the scene file would hold it: the loader with the user
// data prefab.
using UnityEngine;

public static class BootScene
{
	public const string name = "loader";

	public static void build()
	{
		Build.add<LoaderController>("Loader").UserDataPrefab = Catalogue.userDataPrefab();
	}
}
