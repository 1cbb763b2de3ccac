using DG.Tweening;
using UnityEngine;

namespace CNBGameGunCarriage
{
    /// <summary>
    /// The "WheelContainer" child of a cannon model: its children are the wheels, which roll as
    /// the cart moves.
    /// </summary>
    public class CNBGunCarriageWheelContainer : MonoBehaviour
    {
        [SerializeField]
        private float wheelRadius = 20f;

        private float _angle;

        /// <summary>
        /// Centres the wheels as a group under the cart, keeping their spacing, and sets them
        /// upright.
        /// </summary>
        public void AdjustPosition()
        {
            int count = transform.childCount;
            if (count == 0)
            {
                return;
            }
            float minX = transform.GetChild(0).localPosition.x;
            float maxX = minX;
            for (int i = 1; i < count; i++)
            {
                float x = transform.GetChild(i).localPosition.x;
                minX = Mathf.Min(minX, x);
                maxX = Mathf.Max(maxX, x);
            }
            float offset = (minX + maxX) / 2f;
            for (int i = 0; i < count; i++)
            {
                Transform wheel = transform.GetChild(i);
                Vector3 position = wheel.localPosition;
                wheel.localPosition = new Vector3(position.x - offset, position.y, position.z);
            }
            ResetWheelRotation();
        }

        /// <summary>
        /// Rolling without slipping: a move of deltaDistance turns each wheel by
        /// deltaDistance / wheelRadius radians, clockwise when the cart moves right.
        /// </summary>
        public void Move(float deltaDistance, bool needSmooth)
        {
            _angle = (_angle - deltaDistance / wheelRadius * 180f / Mathf.PI) % 360f;
            Rotate(needSmooth);
        }

        public void ResetWheelRotation()
        {
            _angle = 0;
            Rotate(false);
        }

        private void Rotate(bool needSmooth)
        {
            Vector3 angles = new Vector3(0f, 0f, _angle);
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform wheel = transform.GetChild(i);
                if (needSmooth)
                {
                    wheel.DOLocalRotate(angles, 0.1f);
                }
                else
                {
                    DOTween.Kill(wheel);
                    wheel.localEulerAngles = angles;
                }
            }
        }
    }
}
