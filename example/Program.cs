// The start: does the Unity player's part. It builds the loading scene and "CNB_Main" in code,
// registers them with the engine stand-in, runs frames for the simulated seconds given on the
// command line and prints the log.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class CNBScenes
{
	public const string Loading = "CNB_Loading";
	public const string Main = "CNB_Main";

	public static void Register()
	{
		Engine.RegisterScene(Loading, BuildLoading);
		Engine.RegisterScene(Main, BuildMain);
	}

	// The loading scene: a root with CNBGameSetUp and the loading view.
	public static void BuildLoading()
	{
		Console.WriteLine("[example] scene " + Loading);
		new GameObject("CNBGameSetUp").AddComponent<CNBRoot.CNBGameSetUp>();
		UnityEngine.Object.Instantiate((GameObject)Resources.Load("Prefabs/Views/CNBLoadingView"));
	}

	// The main scene: CNBLaunch, the game controller on a RectTransform and the transition mask.
	public static void BuildMain()
	{
		Console.WriteLine("[example] scene " + Main);
		new GameObject("CNBGameController").AddComponent<CNBGame.CNBGameController>();
		UnityEngine.Object.Instantiate((GameObject)Resources.Load("Prefabs/Views/CNBTransitionMask"));
		new GameObject("CNBLaunch").AddComponent<CNBRoot.CNBLaunch>();
	}

	public static void Boot()
	{
		Register();
		SceneManager.LoadScene(Loading);
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 6f;
		CNBScenes.Boot();
		Engine.Run(seconds);
		Engine.Quit();
		Console.WriteLine("[example] game mode: " + CNBGame.CNBGameController.Instance.CurGameMode);
		GameObject normal = GameObject.Find("Window(Normal)");
		if (normal != null)
		{
			for (int i = 0; i < normal.transform.childCount; i++)
			{
				Console.WriteLine("[example] open view: " + normal.transform.GetChild(i).name);
			}
		}
		return 0;
	}
}
