using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a fresh run of the game: an empty engine, no saved prefs, the example's scenes.
static class Host
{
	public static void Start(int scene)
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		MainMenuController.selectionshow = false;
		MainMenuController.ShowRateUs = true;
		Program.Register();
		Engine.Load(scene);
	}
}
