/*
 * Shows the pause button's container while the game status is Gaming and hides it on any other
 * status. This is driven by the controller's status event, subscribed in Start and removed in
 * OnDestroy.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CNBGame
{
	public class CNBGamePauseWidget : MonoBehaviour
	{
		private Dictionary<string, GameObject> _allObjects;

		private Button _pauseBtn;

		private CNBAnimation.CNBInOutAnim container;

		private void Awake()
		{
			this._allObjects = GameUIUtils.CollectAllGameObjects(base.gameObject);
			this.container = base.GetComponent<CNBAnimation.CNBInOutAnim>();
			this._pauseBtn = this._allObjects["PauseIcon"].GetComponent<Button>();
		}

		private void Start()
		{
			MonoSingleton<CNBGameController>.Instance.OnGameStatusChange += this.OnGameStatusChange;
			this._pauseBtn.onClick.AddListener(delegate()
			{
				// A second tap while the pause view is already open neither pauses again nor opens
				// another view.
				if (!Singleton<CNBWindow.CNBTopWindow>.Instance.CheckView("CNBPauseView"))
				{
					MonoSingleton<CNBGameController>.Instance.GamePause();
					Singleton<CNBWindow.CNBTopWindow>.Instance.ShowView("CNBPauseView");
				}
			});
		}

		private void OnDestroy()
		{
			MonoSingleton<CNBGameController>.Instance.OnGameStatusChange -= this.OnGameStatusChange;
		}

		/// <summary>
		/// Only the new status decides; the previous one is not used.
		/// </summary>
		private void OnGameStatusChange(CNBGameStatus from, CNBGameStatus to)
		{
			if (to == CNBGameStatus.Gaming)
			{
				this.GameStatuIsGaming();
			}
			else
			{
				this.GameStatuIsOther();
			}
		}

		public void GameStatuIsGaming()
		{
			this.container.Show();
		}

		public void GameStatuIsOther()
		{
			this.container.Dismiss();
		}
	}
}
