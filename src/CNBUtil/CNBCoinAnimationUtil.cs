/*
 * Plays a coin burst on the UI. Icons are spawned at random spots around an origin and tweened
 * into a target one after another on a single DOTween sequence. Each icon is destroyed on arrival,
 * and a completion callback fires once the sequence ends.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CNBUtil
{
    public static class CNBCoinAnimationUtil
    {
        private const int IconCount = 8;
        private const float BurstRadius = 120f;
        private const float FlyTime = 0.5f;
        private const float Interval = 0.05f;

        /// <summary>
        /// Bursts coin icons around origin, flies them one after another into target, then calls
        /// onComplete. Runs on unscaled time.
        /// </summary>
        public static void BlastParticleEffect(Transform origin, Transform target, Action onComplete, AnimationType type)
        {
            Sprite sprite = CNBSpriteLoadHelper.LoadSprite(CNBSpriteLoadHelper.Atl_MainView, "cnb_" + type + "_icon");
            // Icons are children of origin, so the world offset to the target serves as their
            // local end point.
            Vector3 to = target.position - origin.position;
            Sequence blast = DOTween.Sequence().SetUpdate(true);
            for (int i = 0; i < IconCount; i++)
            {
                GameObject icon = new GameObject(type.ToString());
                icon.transform.SetParent(origin, false);
                icon.AddComponent<Image>().sprite = sprite;
                icon.transform.localPosition = new Vector3(UnityEngine.Random.Range(-BurstRadius, BurstRadius), UnityEngine.Random.Range(-BurstRadius, BurstRadius), 0);
                // Icon i starts i * 0.05 s in; with 8 icons the last one starts at 0.35 s and
                // lands at 0.85 s.
                float at = i * Interval;
                blast.Insert(at, icon.transform.DOLocalMoveX(to.x, FlyTime).SetEase(Ease.InQuart))
                    .Insert(at, icon.transform.DOLocalMoveY(to.y, FlyTime).SetEase(Ease.InQuart))
                    .InsertCallback(at + FlyTime, () => UnityEngine.Object.Destroy(icon));
            }
            // Appended after every insert, so it runs only when the last icon has landed, at 0.85
            // s.
            blast.AppendCallback(() => onComplete());
        }
    }
}
