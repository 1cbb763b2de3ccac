/*
 * Subclasses call OnAwake first to find Mask and Content by name and record the mask's prefab
 * alpha, then call OnStart each time the view appears. OnStart resets the mask alpha and the
 * content scale to 0 and tweens both together. Leave, shared by Close and Dismiss, shrinks the
 * content, then fades the mask, then runs AfterMaskHideAnim and the calling method's own callback.
 * Both sequences use unscaled time, so the window animates while Time.timeScale is 0.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    /// <summary>
    /// Pop-up base: an optional dimming child "Mask" (Image) fades in and an optional child
    /// "Content" pops in on OnStart; Close and Dismiss play it backwards. Close then destroys the
    /// view through DestroyAction; Dismiss keeps it active, so it can be shown again with OnStart.
    /// </summary>
    public class CNBWindowBase : MonoBehaviour
    {
        public Action AfterCloseAnim;
        public Action AfterDismissAnim;
        public Action AfterMaskHideAnim;

        private Image _mask;
        /// <summary>
        /// The fade-in returns to this alpha, not to 1: a mask set to 0.6 in the prefab fades from
        /// 0 to 0.6.
        /// </summary>
        private float _maskAlpha;
        private Transform _content;
        private bool _leaving;

        protected void OnAwake()
        {
            Dictionary<string, GameObject> all = GameUIUtils.CollectAllGameObjects(gameObject);
            GameObject child;
            if (all.TryGetValue("Mask", out child))
            {
                _mask = child.GetComponent<Image>();
                _maskAlpha = _mask.color.a;
            }
            if (all.TryGetValue("Content", out child))
            {
                _content = child.transform;
            }
        }

        protected void OnStart(Action afterEnter = null)
        {
            _leaving = false;
            Sequence enter = DOTween.Sequence().SetUpdate(true);
            if (_mask != null)
            {
                Color color = _mask.color;
                color.a = 0;
                _mask.color = color;
                // Both tweens are inserted at time 0, so they run together and the callback
                // follows after the longer one, 0.25 s.
                enter.Insert(0, _mask.DOFade(_maskAlpha, 0.2f));
            }
            if (_content != null)
            {
                _content.localScale = Vector3.zero;
                enter.Insert(0, _content.DOScale(1, 0.25f).SetEase(Ease.OutQuart));
            }
            enter.AppendCallback(() =>
            {
                if (afterEnter != null) afterEnter();
            });
        }

        public void Close()
        {
            Leave(() =>
            {
                if (AfterCloseAnim != null) AfterCloseAnim();
                DestroyAction();
            });
        }

        public void Dismiss()
        {
            Leave(() =>
            {
                if (AfterDismissAnim != null) AfterDismissAnim();
            });
        }

        private void Leave(Action done)
        {
            // A second tap is ignored until OnStart shows the view again.
            if (_leaving)
            {
                return;
            }
            _leaving = true;
            // Appended, not inserted: 0.2 s of shrinking, then 0.15 s of fading, so 0.35 s pass
            // before the callbacks.
            Sequence leave = DOTween.Sequence().SetUpdate(true);
            if (_content != null)
            {
                leave.Append(_content.DOScale(0, 0.2f).SetEase(Ease.InQuart));
            }
            if (_mask != null)
            {
                leave.Append(_mask.DOFade(0, 0.15f));
            }
            leave.AppendCallback(() =>
            {
                if (AfterMaskHideAnim != null) AfterMaskHideAnim();
                done();
            });
        }

        /// <summary>
        /// Virtual so a subclass can do something other than destroy after Close.
        /// </summary>
        protected virtual void DestroyAction()
        {
            Destroy(gameObject);
        }
    }
}
