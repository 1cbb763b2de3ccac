using DG.Tweening;
using UnityEngine;

namespace CNBView
{
    /// <summary>
    /// "Tap to play" hint with a hand that keeps sliding to and fro.
    /// </summary>
    public class CNBHomeEnterGameHolder : MonoBehaviour
    {
        [SerializeField] private Transform hand;

        // Called once, when the level-up view has waited 5 s for a tap.
        public void StartAinm()
        {
            gameObject.SetActive(true);
            hand.DOLocalMoveX(hand.localPosition.x + 80f, 0.6f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
        }

        private void OnDestroy()
        {
            DOTween.Kill(hand);
        }
    }
}
