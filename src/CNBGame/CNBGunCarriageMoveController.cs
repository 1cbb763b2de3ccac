/*
 * Turns touches and drags into a target x for the carriage and eases toward it each frame. Screen
 * x is converted to local design units and clamped to half the visible width. Drags use a short
 * smoothing time, taps a longer one, and finger up pulls the target to 5 units past the current x.
 * Update runs only in Gaming or UpGrade status, unless the last move asked to ignore status. Each
 * frame's change in x goes to a holder on the same object, or else to the singleton carriage.
 */
using DG.Tweening;
using UnityEngine;

namespace CNBGame
{
	public class CNBGunCarriageMoveController : CNBGameBaseObject
	{
		private float _width;

		private float _curVelocity;

		private float _adjustParam;

		private float _borderLimitX;

		private float _targetPositionX;

		private float _smoothTime;

		private Transform _transform;

		private Vector3 gunPos;

		private bool _ignoreGameStatus;

		private bool _ignoreTimeScale;

		private void Awake()
		{
			base.gameObject.AddComponent<DragRecognizer>().EventMessageTarget = base.gameObject;
			base.gameObject.AddComponent<FingerDownDetector>().MessageTarget = base.gameObject;
			base.gameObject.AddComponent<FingerUpDetector>().MessageTarget = base.gameObject;
			this._transform = base.transform;
			// Example: a 2160 by 3840 screen with a design height of 1920 gives scale 2, _width
			// 1080, _adjustParam 0.5 and a limit of 540.
			float scale = (float)Screen.height / WindowManager.GetDesignResolution().y;
			this._width = (float)Screen.width / scale;
			this._adjustParam = this._width / (float)Screen.width;
			this._borderLimitX = this._width / 2f;
		}

		public void OnDrag(DragGesture gesture)
		{
			if (MonoSingleton<CNBGameController>.Instance.CurGameStatus != CNBGameStatus.UpGrade && MonoSingleton<CNBGameController>.Instance.CurGameStatus != CNBGameStatus.Gaming)
			{
				return;
			}
			this.MoveGunCarriage(gesture.Position.x, true, false, false, false);
		}

		public void OnFingerDown(FingerDownEvent downEvent)
		{
			if (MonoSingleton<CNBGameController>.Instance.CurGameStatus != CNBGameStatus.Gaming)
			{
				return;
			}
			// Touches in the top tenth of the screen don't move the carriage.
			if ((float)downEvent.Finger.Position.y > (float)Screen.height * 0.9f)
			{
				return;
			}
			this.MoveGunCarriage(downEvent.Finger.Position.x, false, false, false, false);
		}

		public void OnFingerUp(FingerUpEvent upEvent)
		{
			if (MonoSingleton<CNBGameController>.Instance.CurGameStatus != CNBGameStatus.Gaming)
			{
				return;
			}
			float currentX = this._transform.localPosition.x;
			float offset = 5f;
			// Example: at x 100 heading for 300, the target becomes 105, so the carriage stops
			// close to where the finger lifted.
			this._targetPositionX = ((currentX <= this._targetPositionX) ? (currentX + offset) : (currentX - offset));
		}

		public void MoveGunCarriage(float positionX, bool moveImmediately = true, bool ignoreGameStatus = false, bool isLocalPosition = false, bool ignoreTimeScale = false)
		{
			if (!isLocalPosition)
			{
				// Continuing the Awake example, screen x 0 maps to -540 and screen x 2160 maps to
				// 540.
				positionX = positionX * this._adjustParam - this._width / 2f;
			}
			this._ignoreTimeScale = ignoreTimeScale;
			// Kept for later frames: Update follows it until another call replaces it.
			this._ignoreGameStatus = ignoreGameStatus;
			if (positionX <= -this._borderLimitX)
			{
				positionX = -this._borderLimitX;
			}
			else if (positionX >= this._borderLimitX)
			{
				positionX = this._borderLimitX;
			}
			if (moveImmediately)
			{
				this._smoothTime = 0.012f;
			}
			else
			{
				this._smoothTime = 0.12f;
			}
			this._targetPositionX = positionX;
		}

		private void Update()
		{
			if (MonoSingleton<CNBGameController>.Instance.CurGameStatus != CNBGameStatus.UpGrade && MonoSingleton<CNBGameController>.Instance.CurGameStatus != CNBGameStatus.Gaming && !this._ignoreGameStatus)
			{
				return;
			}
			// When the time scale is ignored, a fixed 0.015 s step is used instead of the frame
			// time.
			float deltaTime = (!this._ignoreTimeScale) ? Time.deltaTime : 0.015f;
			float currentX = this._transform.localPosition.x;
			float newX = Mathf.SmoothDamp(currentX, this._targetPositionX, ref this._curVelocity, this._smoothTime, float.PositiveInfinity, deltaTime);
			this._transform.DOLocalMoveX(newX, deltaTime, false);
			// The change in x is passed on, which lets the model it moves turn its wheels.
			CNBGunCarriageHolder holder = base.GetComponent<CNBGunCarriageHolder>();
			if (holder != null)
			{
				holder.DragMove(newX - currentX, false);
			}
			else
			{
				MonoSingleton<CNBGunCarriage>.Instance.DragMove(newX - currentX, false);
			}
		}
	}
}
