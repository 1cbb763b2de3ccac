/*
 * Spawns boost pickups from the pool at a given position and tells each one whether the magnet
 * boost is active. The magnet flag is set in Awake and refreshed whenever the time-limit manager
 * reports a boost starting or finishing. Init returns the pickups under this object to the pool.
 */
using System;
using System.Collections.Generic;
using CNBData;
using CNBWindow;
using UnityEngine;

namespace CNBGame
{
	public class CNBGameToolsLauncher : MonoSingleton<CNBGameToolsLauncher>
	{
		private Dictionary<string, GameObject> _allObjects;

		/// <summary>
		/// True while the manager's magnet value equals 2.
		/// </summary>
		private bool _additionFunctionValueHasMagnet;

		private float _additionFunctionValue = 1f;

		private void Awake()
		{
			MonoSingleton<CNBGameToolsLauncher>.instance = this;
			this._allObjects = GameUIUtils.CollectAllGameObjects(base.gameObject);
			// Seeds the magnet flag before the events are subscribed in Start.
			this.OnAdditionFunctionFinish(CNBData.CNBTimeLimitAdditionFunctionManager.DoubleFunctionType.MagnetForce);
		}

		private void Start()
		{
			MonoSingleton<CNBTimeLimitAdditionFunctionManager>.Instance.OnAdditionFunctionFinish += this.OnAdditionFunctionFinish;
			MonoSingleton<CNBTimeLimitAdditionFunctionManager>.Instance.OnAdditionFunctionStart += this.OnAdditionFunctionStart;
		}

		private void OnDestroy()
		{
			MonoSingleton<CNBTimeLimitAdditionFunctionManager>.Instance.OnAdditionFunctionFinish -= this.OnAdditionFunctionFinish;
			MonoSingleton<CNBTimeLimitAdditionFunctionManager>.Instance.OnAdditionFunctionStart -= this.OnAdditionFunctionStart;
		}

		private void OnAdditionFunctionStart(CNBData.CNBTimeLimitAdditionFunctionManager.DoubleFunctionType type, long time)
		{
			this.ChangeAdditionFunction(type);
		}

		private void OnAdditionFunctionFinish(CNBData.CNBTimeLimitAdditionFunctionManager.DoubleFunctionType type)
		{
			this.ChangeAdditionFunction(type);
		}

		private void ChangeAdditionFunction(CNBData.CNBTimeLimitAdditionFunctionManager.DoubleFunctionType type)
		{
			// Other boost types leave the flag unchanged.
			if (type == CNBData.CNBTimeLimitAdditionFunctionManager.DoubleFunctionType.MagnetForce)
			{
				this._additionFunctionValueHasMagnet = (MonoSingleton<CNBTimeLimitAdditionFunctionManager>.Instance.AdditionFunctionValue(CNBData.CNBTimeLimitAdditionFunctionManager.DoubleFunctionType.MagnetForce) == 2f);
				UnityEngine.Debug.Log("[GameCoinCollectionLauncher] : _additionFunctionValueHasMagnet -> " + this._additionFunctionValueHasMagnet);
			}
		}

		public void Launch(Vector2 position)
		{
			// A fresh seed from a new Guid on each call keeps launches made close together from
			// sharing a seed.
			System.Random random = new System.Random(Guid.NewGuid().GetHashCode());
			int choice = random.Next(0, 5);
			int isLeft = random.Next(0, 2);
			// choice runs 0 to 4. Values 0 and 1 give double coins (2 in 5), 2 gives double fire
			// speed (1 in 5), and 3 and 4 give magnet (2 in 5); isLeft is 0 or 1.
			switch (choice)
			{
			case 0:
			case 1:
				// Spawning is queued on the main thread, with position and isLeft captured for
				// when it runs.
				Loom.QueueOnMainThread(delegate
				{
					GameObject tool = TrashMan.spawn(CNBGameViewConst.GameTool, position, default(Quaternion));
					tool.transform.SetParent(this.transform, false);
					tool.GetComponent<CNBGameTool>().Launch(CNBData.CNBSpinDataManager.SpinContentType.double_coins, isLeft, this._additionFunctionValueHasMagnet);
				});
				break;
			case 2:
				Loom.QueueOnMainThread(delegate
				{
					GameObject tool = TrashMan.spawn(CNBGameViewConst.GameTool, position, default(Quaternion));
					tool.transform.SetParent(this.transform, false);
					tool.GetComponent<CNBGameTool>().Launch(CNBData.CNBSpinDataManager.SpinContentType.double_fire_speed, isLeft, this._additionFunctionValueHasMagnet);
				});
				break;
			case 3:
			case 4:
				Loom.QueueOnMainThread(delegate
				{
					GameObject tool = TrashMan.spawn(CNBGameViewConst.GameTool, position, default(Quaternion));
					tool.transform.SetParent(this.transform, false);
					tool.GetComponent<CNBGameTool>().Launch(CNBData.CNBSpinDataManager.SpinContentType.magnet_force, isLeft, this._additionFunctionValueHasMagnet);
				});
				break;
			}
		}

		public void Init()
		{
			int childCount = base.transform.childCount;
			if (childCount > 0)
			{
				// The child count is read once and child 0 is despawned on each pass. This expects
				// each despawn to move that child out from under this transform.
				for (int i = 0; i < childCount; i++)
				{
					TrashMan.despawn(base.transform.GetChild(0).gameObject);
				}
			}
		}
	}
}
