using UnityEngine;

namespace CNBGameGunCarriage
{
    /// <summary>
    /// The "WheelContainer" child of a cannon model: its children are the wheels, which roll as
    /// the cart moves.
    /// </summary>
    public class CNBGunCarriageWheelContainer : MonoBehaviour
    {
        private const float WheelRadius = 20f;

        private float _angle;

        /// <summary>
        /// A new skin starts with its wheels upright.
        /// </summary>
        public void AdjustPosition()
        {
            ResetWheelRotation();
        }

        /// <summary>
        /// Rolling without slipping: a move of deltaDistance turns each wheel by
        /// deltaDistance / WheelRadius radians, clockwise when the cart moves right. Every caller
        /// moves the cart a frame at a time, so needSmooth is never set.
        /// </summary>
        public void Move(float deltaDistance, bool needSmooth)
        {
            _angle = (_angle - deltaDistance / WheelRadius * 180f / Mathf.PI) % 360f;
            Rotate();
        }

        public void ResetWheelRotation()
        {
            _angle = 0;
            Rotate();
        }

        private void Rotate()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).localEulerAngles = new Vector3(0f, 0f, _angle);
            }
        }
    }
}
