/*
 * Scene singleton for the player's cannon. It loads the model prefab for the current skin as its
 * child and forwards fire, color, wheel and invincibility calls to that model. It also plays an
 * upgrade particle effect. Moves either set the local position directly or go through the move
 * controller on the same object. The forwarding calls do nothing until Start loads the model, and
 * DragMove has no null check, so it needs that model.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace CNBGame
{
	public class CNBGunCarriage : MonoSingleton<CNBGunCarriage>
	{
		private CNBGameGunCarriage.CNBGunCarriageModel _curGunCarriageModel;

		private Dictionary<string, GameObject> _allObjects;

		/// <summary>
		/// Seconds since the last upgrade effect; it grows each frame and resets when the effect
		/// plays.
		/// </summary>
		private float upgradeTriggerTime;

		private Vector3 upgradeEffectSize = new Vector3(1.5f, 1.5f, 1.5f);

		private void Awake()
		{
			MonoSingleton<CNBGunCarriage>.instance = this;
			// No model exists yet here, so only the layer change inside Init takes effect.
			this.Init();
		}

		private void Start()
		{
			this.OnCannonSkinChange();
			NotificationCenter.DefaultCenter.AddObserver(this, CNBGameNotificationConst.OnCannonSkinChange);
			NotificationCenter.DefaultCenter.AddObserver(this, "OnCannonPropertyUpgrade");
		}

		private void OnDestroy()
		{
			NotificationCenter.DefaultCenter.RemoveObserver(this, CNBGameNotificationConst.OnCannonSkinChange);
			NotificationCenter.DefaultCenter.RemoveObserver(this, "OnCannonPropertyUpgrade");
		}

		public void Init()
		{
			this.ChangeLayer(CNBGameController.CNBGunCarriageLayer);
			this.ChangeGunCarriageColor(CNBGameDataSetting.AfterBrickHitGunCarriageNormalColor, true);
		}

		public void MoveGunCarriage(float positionX, bool needWheelRotate, bool isLocalPosition = true, bool ignoreTimeScale = false)
		{
			this._allObjects = GameUIUtils.CollectAllGameObjects(base.gameObject);
			// Only a local move without wheel rotation sets the position directly, and z becomes 0
			// there. Every other call goes to the move controller with moveImmediately and
			// ignoreGameStatus true. The target is then followed with the short smoothing time in
			// any game status.
			if (!needWheelRotate && isLocalPosition)
			{
				this.gameObject.transform.localPosition = new Vector3(positionX, this.gameObject.transform.localPosition.y);
			}
			else
			{
				base.GetComponent<CNBGunCarriageMoveController>().MoveGunCarriage(positionX, true, true, isLocalPosition, ignoreTimeScale);
			}
		}

		public void ResetWheelRotation()
		{
			if (this._curGunCarriageModel != null)
			{
				this._curGunCarriageModel.ResetWheelRotation();
			}
		}

		public void Invincible()
		{
			if (this._curGunCarriageModel != null)
			{
				this._curGunCarriageModel.Invincible(delegate()
				{
					// When the invincible effect ends, the layer and normal color are put back.
					this.Init();
				});
			}
		}

		public void ChangeGunCarriageColor(Color changeColor, bool needChangeImmediately = true)
		{
			if (this._curGunCarriageModel != null)
			{
				this._curGunCarriageModel.ChangeGunCarriageColor(changeColor, needChangeImmediately);
			}
		}

		public void StartFire(bool loop)
		{
			if (this._curGunCarriageModel != null)
			{
				this._curGunCarriageModel.StartFire(loop);
			}
		}

		public void StopFire()
		{
			if (this._curGunCarriageModel != null)
			{
				this._curGunCarriageModel.StopFire();
			}
		}

		private void OnCannonSkinChange()
		{
			int i = 0;
			int childCount = base.transform.childCount;
			while (i < childCount)
			{
				// Destroy takes effect at the end of the frame, so indexing by i over the count
				// read beforehand reaches every old child.
				UnityEngine.Object.Destroy(base.transform.GetChild(i).gameObject);
				i++;
			}
			// The prefab path ends with the current skin ID.
			this._curGunCarriageModel = AssetUtils.AddViewByPrefab(AssetUtils.GetGame("GunCarriageModel/CNBGunCarriageModel" + Singleton<CNBData.CNBDataMananger>.Instance.CurrentCannonSkinID, null), base.gameObject, -1).GetComponent<CNBGameGunCarriage.CNBGunCarriageModel>();
			this._curGunCarriageModel.ChangeSkin();
		}

		public void ChangeLayer(int layer)
		{
			// Every collected descendant gets the new layer.
			foreach (KeyValuePair<string, GameObject> keyValuePair in GameUIUtils.CollectAllGameObjects(base.gameObject))
			{
				keyValuePair.Value.gameObject.layer = layer;
			}
		}

		public void DragMove(float delataDistance, bool needSmooth)
		{
			this._curGunCarriageModel.DragMove(delataDistance, needSmooth);
		}

		public void OnCannonPropertyUpgrade()
		{
			// Spawned at local (0, 94, 0) under the carriage, scaled to 1.5 and returned to the
			// pool after 2 s.
			Transform transform = TrashMan.spawn("upgradeEffect", new Vector3(0f, 94f, 0f), default(Quaternion)).transform;
			transform.SetParent(base.transform, false);
			transform.localScale = this.upgradeEffectSize;
			transform.GetComponent<ParticleSystem>().Play();
			TrashMan.despawnAfterDelay(transform.gameObject, 2f);
			this.upgradeTriggerTime = 0f;
		}

		private void Update()
		{
			this.upgradeTriggerTime += Time.deltaTime;
		}
	}
}
