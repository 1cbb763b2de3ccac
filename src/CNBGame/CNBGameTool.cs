/*
 * A pooled pickup that bursts out with a random velocity, bounces on the bottom border and grants
 * a timed boost when it touches the gun carriage. Launch resets its timer, bounce count, drag and
 * alpha, picks the icon for its type and sets the velocity. Update starts a two-second blink once
 * the configured exit time has passed, then returns the pickup to the pool. A collision with the
 * carriage passes the boost to the time-limit manager through AddItem and despawns at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CNBData;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CNBGame
{
	public class CNBGameTool : CNBGameBaseObject
	{
		[SerializeField]
		public Image image;

		private Rigidbody2D _rb;

		private Dictionary<string, GameObject> _allObjects;

		private CNBData.CNBSpinDataManager.SpinContentType itemType;

		/// <summary>
		/// Launch time in UTC milliseconds; 0 means the exit blink has already started.
		/// </summary>
		private long _appearTime;

		/// <summary>
		/// Counts bottom-border bounces and indexes the bounce percent arrays.
		/// </summary>
		private int _jumpTimes;

		private bool hasMagnet;

		private void Awake()
		{
			this._allObjects = GameUIUtils.CollectAllGameObjects(base.gameObject);
			this.gameObject.layer = CNBGameController.CNBCollectionLayer;
			this.GameObjectType = CNBGameObjectType.Collection;
			this._rb = base.GetComponent<Rigidbody2D>();
		}

		public void Launch(CNBData.CNBSpinDataManager.SpinContentType type, int isLeft, bool bHasMagnet)
		{
			this.hasMagnet = bHasMagnet;
			this._appearTime = TimeUtils.GetCurrentUTCMilliSeconds();
			this._jumpTimes = 0;
			this._rb.drag = 0f;
			// A pooled pickup collected while it blinked still runs that fade; it shows fully again.
			DOTween.Kill(this.image);
			this.image.DOFade(1f, 0f);
			this.itemType = type;
			this.RefreshPhysicsInfo();
			this.RefreshUI();
			float speedX = UnityEngine.Random.Range(10f, 16f);
			float speedY = UnityEngine.Random.Range(12f, 40f);
			// isLeft 1 sends it left and any other value sends it right. Example: speedX 12 with
			// isLeft 1 gives x velocity -12, with y between 12 and 40.
			this._rb.velocity = new Vector2((isLeft != 1) ? speedX : (-speedX), speedY);
		}

		private void RefreshPhysicsInfo()
		{
			this.gameObject.layer = CNBGameController.CNBCollectionLayer;
			this._rb.gravityScale = CNBGameDataSetting.CoinCollectionFallDownGravityScale;
		}

		private void RefreshUI()
		{
			// Types other than the three listed keep the previous sprite.
			switch (this.itemType)
			{
			case CNBData.CNBSpinDataManager.SpinContentType.double_coins:
				this.image.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Spin", "cnb_spin_icon_double_coins");
				break;
			case CNBData.CNBSpinDataManager.SpinContentType.double_fire_speed:
				this.image.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Spin", "cnb_spin_icon_double_fire_speed");
				break;
			case CNBData.CNBSpinDataManager.SpinContentType.magnet_force:
				this.image.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Spin", "cnb_spin_icon_magnet_force");
				break;
			}
		}

		private void Update()
		{
			// Example: with an exit time of 5, the blink starts once 5000 ms have passed since
			// Launch.
			if (this._appearTime != 0L && TimeUtils.GetCurrentUTCMilliSeconds() - this._appearTime >= CNBGameDataSetting.CoinCollectionExitTime * 1000f)
			{
				// Cleared so the blink coroutine starts only once per launch.
				this._appearTime = 0L;
				this.StartCoroutine(this.CoinImageFlash(this.image, delegate
				{
					TrashMan.despawn(this.gameObject);
				}));
			}
		}

		private IEnumerator CoinImageFlash(Graphic target, Action end)
		{
			// Eight yoyo loops of 0.25 s last 2 s, the same as the realtime wait below.
			target.DOFade(0f, 0.25f).SetLoops(8, LoopType.Yoyo).SetEase(Ease.InQuint);
			yield return new WaitForSecondsRealtime(2f);
			// Alpha is restored before the despawn so the pooled object is visible when reused.
			target.DOFade(1f, 0f);
			if (end != null)
			{
				end();
			}
			yield break;
		}

		private void OnCollisionEnter2D(Collision2D other)
		{
			CNBGameBaseObject baseObject = other.gameObject.GetComponent<CNBGameBaseObject>();
			if (baseObject != null)
			{
				if (baseObject.GameObjectType == CNBGameObjectType.GunCarriage)
				{
					this.AddItem();
				}
				// Bounces count only on the bottom border. The count check keeps the index inside
				// the percent arrays, provided each array has at least the maximum number of
				// entries.
				if (this._jumpTimes < CNBGameDataSetting.CoinCollectionMaxBouncingTimes && baseObject.GameObjectType == CNBGameObjectType.Border)
				{
					CNBBorder border = baseObject as CNBBorder;
					if (border != null && border.BorderType == CNBBorderType.Bottom)
					{
						// The new y speed comes from the contact's relative velocity, not the
						// current one. Example: relative y 20 with a percent of 0.5 gives 10.
						this._rb.velocity = new Vector2(this._rb.velocity.x * CNBGameDataSetting.CoinCollectionBouncingSpeedPercentX[this._jumpTimes], other.relativeVelocity.y * CNBGameDataSetting.CoinCollectionBouncingSpeedPercentY[this._jumpTimes]);
						this._jumpTimes++;
					}
				}
				// After the third counted bounce, drag slows the pickup.
				if (this._jumpTimes == 3)
				{
					this._rb.drag = 0.8f;
				}
			}
		}

		private void AddItem()
		{
			switch (this.itemType)
			{
			case CNBData.CNBSpinDataManager.SpinContentType.double_coins:
				// Each pickup adds 0.09 to the boost. The last argument is true only while the
				// status is Gaming.
				MonoSingleton<CNBTimeLimitAdditionFunctionManager>.Instance.AddAdditionFunctionTime(CNBTimeLimitAdditionFunctionManager.DoubleFunctionType.Coins, 0.09f, MonoSingleton<CNBGameController>.Instance.CurGameStatus == CNBGameStatus.Gaming);
				break;
			case CNBData.CNBSpinDataManager.SpinContentType.double_fire_speed:
				MonoSingleton<CNBTimeLimitAdditionFunctionManager>.Instance.AddAdditionFunctionTime(CNBTimeLimitAdditionFunctionManager.DoubleFunctionType.FireSpeed, 0.09f, MonoSingleton<CNBGameController>.Instance.CurGameStatus == CNBGameStatus.Gaming);
				break;
			case CNBData.CNBSpinDataManager.SpinContentType.magnet_force:
				MonoSingleton<CNBTimeLimitAdditionFunctionManager>.Instance.AddAdditionFunctionTime(CNBTimeLimitAdditionFunctionManager.DoubleFunctionType.MagnetForce, 0.09f, MonoSingleton<CNBGameController>.Instance.CurGameStatus == CNBGameStatus.Gaming);
				break;
			}
			// Despawning right after the boost means one pickup grants it once.
			TrashMan.despawn(this.gameObject);
		}

		private void FlyTo(Graphic graphic, Action complete)
		{
			RectTransform transform = graphic.rectTransform;
			Color color = graphic.color;
			color.a = 0f;
			graphic.color = color;
			Sequence sequence = DOTween.Sequence();
			Tweener moveUp = transform.DOLocalMoveY(transform.localPosition.y + 200f, 0.5f, false);
			Tweener moveUpMore = transform.DOLocalMoveY(transform.localPosition.y + 400f, 0.5f, false);
			Tweener scaleUp = transform.DOScale(1.2f, 0.5f);
			Tweener scaleDown = transform.DOScale(1f, 0.5f);
			Tweener colorIn = graphic.DOColor(ColorUtil.HexToColor("#FF00007F"), 0.5f);
			Tweener fadeOut = graphic.DOColor(new Color(color.r, color.g, color.b, 0f), 0.5f);
			sequence.Append(moveUp);
			sequence.Join(colorIn);
			sequence.Join(scaleUp);
			sequence.AppendInterval(0.2f);
			sequence.Append(moveUpMore);
			sequence.Join(fadeOut);
			sequence.Join(scaleDown);
			sequence.OnComplete(delegate()
			{
				if (complete != null)
				{
					complete();
				}
			});
			sequence.Play<Sequence>();
		}
	}
}
