/*
 * Launch-scene entry: Awake repeats CNBGameSetUp's input, frame-rate and design settings and
 * initialises Loom; Start opens the top window, loads the game and shows the package, home and
 * status views.
 */
using UnityEngine;

namespace CNBRoot
{
	public class CNBLaunch : MonoBehaviour {

		// Use this for initialization
        void Awake()
        {
			Input.multiTouchEnabled = false;
            Application.targetFrameRate = 60;
            WindowManager.SetDesignResolution(new Vector2(1080, 1920));
			WindowManagerV2.SetDesignResolution(new Vector2(1080, 1920));
            DataInit();

            Loom.Initialize();
        }

		void DataInit()
		{

		}

        void Start()
        {
			Singleton<CNBWindow.CNBTopWindow>.Instance.CreateWindow();
			// Reports user level 1 only on the first launch, then clears the flag.
			if (CNBData.CNBDataMananger.Instance.FirstLogin)
			{
				Singleton<EventLogger>.Instance.SetUserLevel(1);
				CNBData.CNBDataMananger.Instance.FirstLogin = false;
			}
			MonoSingleton<CNBGame.CNBGameController>.Instance.LoadGame();

			WindowManagerV2.ShowView("CNBUserPackageView", isOutAnim: true);
			WindowManager.ShowView("HomeView/CNBHomeView");
			WindowManager.ShowView("CNBDoubleStatuView");
        }
    }
}
