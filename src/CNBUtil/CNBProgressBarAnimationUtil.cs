/*
 * Animates an Image's fillAmount with a DOTween sequence, from 0 to 1 or from a given start to
 * end, over time seconds, then calls the optional callback once the tween ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CNBUtil
{
    public static class CNBProgressBarAnimationUtil
    {
        public static void ProgressAnimation(Image img, float time, System.Action afterFinish = null)
        {
            // Reset first, since the tween's getter reads the current fillAmount as its starting
            // value.
            img.fillAmount = 0;
            DOTween.Sequence()
                .Append(DOTween.To(() => { return img.fillAmount; }, (x) => { img.fillAmount = x; }, 1, time))
                .AppendCallback(() => { if (afterFinish != null) afterFinish(); });
        }

        public static void ProgressAnimationSetValue(Image img, float start, float end, float time, System.Action afterFinish = null)
        {
            img.fillAmount = start;
            DOTween.Sequence()
                .Append(DOTween.To(() => { return img.fillAmount; }, (x) => { img.fillAmount = x; }, end, time))
                .AppendCallback(() => { if (afterFinish != null) afterFinish(); });
        }
    }
}
