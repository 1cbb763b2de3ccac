using DG.Tweening;
using UnityEngine;

namespace CNBAnimation
{
    /// <summary>
    /// Slides a UI container out by (outX, outY) on Dismiss and back to where it was on Show.
    /// Runs on unscaled time.
    /// </summary>
    public class CNBInOutAnim : MonoBehaviour
    {
        public float outX = 0;
        public float outY = -600;

        private bool _hasInPosition;
        private Vector3 _inPosition;

        public void Show()
        {
            Move(0, 0, Ease.OutQuart);
        }

        public void Dismiss()
        {
            Move(outX, outY, Ease.InQuart);
        }

        private void Move(float x, float y, Ease ease)
        {
            // The first call records the shown position, so the prefab places the container.
            if (!_hasInPosition)
            {
                _inPosition = transform.localPosition;
                _hasInPosition = true;
            }
            DOTween.Kill(transform);
            transform.DOLocalMoveX(_inPosition.x + x, 0.3f).SetEase(ease).SetUpdate(true);
            transform.DOLocalMoveY(_inPosition.y + y, 0.3f).SetEase(ease).SetUpdate(true);
        }
    }
}
