/*
 * Runs a "swipe to survive" tutorial overlay. RefreshUI fills in the swipe direction, a copy of
 * the brick and the cannon icon. Start reads the fields RefreshUI sets, so RefreshUI is expected
 * to run first. Start then fades in the background, counts the guide in game data and loops a hand
 * animation. The first touch while the status is Guide hides the overlay, slows time and moves the
 * carriage, and drags keep steering it. Half a second later ResumeGame restores time, sets the
 * status to Gaming, restarts firing and closes the view.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CNBGame
{
	public class CNBGameGuideView : MonoBehaviour
	{
		private Dictionary<string, GameObject> _allObjects;

		private GameObject _guideHand;

		private GameObject _guideMessage;

		private GameObject _content;

		/// <summary>
		/// Picks the hand's end point and the left/right word in the message.
		/// </summary>
		private bool _swipeLeft;

		private Image _bg;

		private int _showGuideTimes;

		/// <summary>
		/// Set by the first accepted touch; drags are ignored until then.
		/// </summary>
		private bool _canDrag;

		private void Awake()
		{
			this._allObjects = GameUIUtils.CollectAllGameObjects(base.gameObject);
			this._guideHand = this._allObjects["GuideHand"];
			this._guideMessage = this._allObjects["GuideMessage"];
			this._content = this._allObjects["Content"];
			// Stays hidden until the background fade-in completes.
			this._content.SetActive(false);
			this._bg = base.GetComponent<Image>();
		}

		public void RefreshUI(Vector3 gunCarriagePosition, GameObject brick, bool swipeLeft, int showGuideTimes)
		{
			this._showGuideTimes = showGuideTimes;
			this._swipeLeft = swipeLeft;
			// The copy sits under the hidden content, so it appears together with the message.
			GameObject brickCopy = UnityEngine.Object.Instantiate<GameObject>(brick, this._content.transform, false);
			this._guideMessage.GetComponent<Text>().text = "Swipe " + ((!swipeLeft) ? "right" : "left") + " to survive.";
			GameObject gunCarriage = this._allObjects["GunCarriage"];
			gunCarriage.GetComponent<Image>().sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("StoreView", "cnb_cannon_icon_" + Singleton<CNBData.CNBDataMananger>.Instance.CurrentCannonSkinID);
			gunCarriage.transform.GetComponent<RectTransform>().anchoredPosition = gunCarriagePosition;
		}

		private void Start()
		{
			Singleton<EventLogger>.Instance.OnStartGameLevel("swipe_to_survive_" + this._showGuideTimes);
			// Alpha snaps to 0 and then rises to 0.8 over 0.2 s. SetUpdate(true) runs both on
			// unscaled time, so they play whatever Time.timeScale is.
			this._bg.DOFade(0f, 0f).SetUpdate(true);
			this._bg.DOFade(0.8f, 0.2f).SetUpdate(true).OnComplete(delegate
			{
				this._content.SetActive(true);
			});
			MonoSingleton<CNBData.CNBGameData>.Instance.GameGuideTimes++;
			base.gameObject.AddComponent<FingerDownDetector>().MessageTarget = base.gameObject;
			base.gameObject.AddComponent<DragRecognizer>().EventMessageTarget = base.gameObject;
			// The hand moves to x 219 (right) or -200 (left) over 1.5 s, fades out in 0.1 s and
			// waits 0.3 s. The loop repeats without end on unscaled time.
			DOTween.Sequence().Append(this._guideHand.transform.DOLocalMoveX((!this._swipeLeft) ? 219f : -200f, 1.5f, false).SetEase(Ease.InCubic)).Append(this._guideHand.GetComponent<Image>().DOFade(0f, 0.1f)).AppendInterval(0.3f).SetLoops(-1).SetUpdate(true).Play<Sequence>();
		}

		public void OnFingerDown(FingerDownEvent downEvent)
		{
			// Touches are ignored once the status has left Guide or a touch has been taken, so
			// ResumeGame is scheduled only once per tutorial.
			if (MonoSingleton<CNBGameController>.Instance.CurGameStatus != CNBGameStatus.Guide || this._canDrag)
			{
				return;
			}
			this._canDrag = true;
			Vector2 position = downEvent.Finger.Position;
			// The fade-in is stopped first, so its end does not show the content again.
			DOTween.Kill(this._bg);
			this._bg.DOFade(0f, 0.2f).SetUpdate(true);
			this._content.SetActive(false);
			// Stays slow until ResumeGame sets it back to 1.
			Time.timeScale = 0.11f;
			// The touch x is a screen coordinate, so the move controller converts and clamps it
			// and follows it in any status.
			MonoSingleton<CNBGunCarriage>.Instance.MoveGunCarriage(position.x, true, false, false);
			this.StartCoroutine(CNBUtil.CNBCoroutineUtil.DelayAction(0.5f, delegate
			{
				this.ResumeGame();
			}));
		}

		public void OnDrag(DragGesture gesture)
		{
			if (!this._canDrag || MonoSingleton<CNBGameController>.Instance.CurGameStatus != CNBGameStatus.Guide)
			{
				return;
			}
			MonoSingleton<CNBGunCarriage>.Instance.MoveGunCarriage(gesture.Position.x, true, false, false);
		}

		private void ResumeGame()
		{
			Singleton<EventLogger>.Instance.OnFinishGameLevel("swipe_to_survive_" + this._showGuideTimes);
			MonoSingleton<CNBGameController>.Instance.CurGameStatus = CNBGameStatus.Gaming;
			Time.timeScale = 1f;
			MonoSingleton<CNBGunCarriage>.Instance.StartFire(false);
			WindowManagerV2.CloseView(5);
		}
	}
}
