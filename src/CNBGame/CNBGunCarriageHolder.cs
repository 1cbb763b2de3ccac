/*
 * A non-singleton twin of the gun carriage that shows the current skin model. It copies the main
 * carriage's local position whenever it loads a model, and applies the normal color after the
 * first load. Its move and layer methods mirror CNBGunCarriage. A move controller on the same
 * object sends wheel movement here instead of to the singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CNBGame
{
	public class CNBGunCarriageHolder : MonoBehaviour
	{
		private CNBGameGunCarriage.CNBGunCarriageModel _curGunCarriageModel;

		private Dictionary<string, GameObject> _allObjects;

		private void Start()
		{
			this.OnCannonSkinChange();
			// Runs after the model is loaded, so the color is applied, unlike in the singleton's
			// Awake.
			this.ChangeGunCarriageColor(CNBGameDataSetting.AfterBrickHitGunCarriageNormalColor, true);
			NotificationCenter.DefaultCenter.AddObserver(this, CNBGameNotificationConst.OnCannonSkinChange);
		}

		private void OnDestroy()
		{
			NotificationCenter.DefaultCenter.RemoveObserver(this, CNBGameNotificationConst.OnCannonSkinChange);
		}

		public void ChangeGunCarriageColor(Color changeColor, bool needChangeImmediately = true)
		{
			if (this._curGunCarriageModel != null)
			{
				this._curGunCarriageModel.ChangeGunCarriageColor(changeColor, needChangeImmediately);
			}
		}

		private void OnCannonSkinChange()
		{
			int i = 0;
			int childCount = base.transform.childCount;
			while (i < childCount)
			{
				// Old children are destroyed at the end of the frame, so the fixed count and index
				// reach each of them.
				UnityEngine.Object.Destroy(base.transform.GetChild(i).gameObject);
				i++;
			}
			this._curGunCarriageModel = AssetUtils.AddViewByPrefab(AssetUtils.GetGame("GunCarriageModel/CNBGunCarriageModel" + Singleton<CNBData.CNBDataMananger>.Instance.CurrentCannonSkinID, null), base.gameObject, -1).GetComponent<CNBGameGunCarriage.CNBGunCarriageModel>();
			// Lines up with the main carriage each time a model loads.
			this.transform.localPosition = MonoSingleton<CNBGunCarriage>.Instance.transform.localPosition;
			this._curGunCarriageModel.ChangeSkin();
		}

		public void ChangeLayer(int layer)
		{
			foreach (KeyValuePair<string, GameObject> keyValuePair in GameUIUtils.CollectAllGameObjects(base.gameObject))
			{
				keyValuePair.Value.gameObject.layer = layer;
			}
		}

		public void DragMove(float delataDistance, bool needSmooth)
		{
			// No null check, so Start must have loaded a model first.
			this._curGunCarriageModel.DragMove(delataDistance, needSmooth);
		}

		public void MoveGunCarriage(float positionX, bool needWheelRotate, bool isLocalPosition = true, bool ignoreTimeScale = false)
		{
			this._allObjects = GameUIUtils.CollectAllGameObjects(base.gameObject);
			// Only a local move without wheel rotation sets the position directly; other calls go
			// to the move controller, which ignores game status.
			if (!needWheelRotate && isLocalPosition)
			{
				this.gameObject.transform.localPosition = new Vector3(positionX, this.gameObject.transform.localPosition.y);
			}
			else
			{
				base.GetComponent<CNBGunCarriageMoveController>().MoveGunCarriage(positionX, true, true, isLocalPosition, ignoreTimeScale);
			}
		}
	}
}
