/*
 * Full-screen mask that hides a view swap. PlayOnce grows the image to cover the screen, runs
 * inViewAction behind it, then blows the image up to 25× scale, hides it and runs outViewAction.
 * InView and OutView only tween the same scale. Without a mask, both actions run immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace CNBRoot {
    public class CNBTransitionMask : MonoSingleton<CNBTransitionMask>
    {
        [SerializeField]
        private Image mask = null;

        /// <summary>
        /// True while PlayOnce covers the screen, also before the view it swaps in is there.
        /// </summary>
        public bool IsPlaying
        {
            get { return mask != null && mask.gameObject.activeSelf; }
        }

        public void InView()
        {
            mask.rectTransform.DOScale(0, 0.3f);

        }

        public void OutView()
        {
            mask.rectTransform.DOScale(1, 0.3f);
        }

        public void PlayOnce(System.Action inViewAction = null, System.Action outViewAction = null)
        {
            if (mask != null)
            {
                mask.gameObject.SetActive(true);
                // Timeline: 0.15 s grow to 1, material on, 0.05 s wait, save prefs, GC and
                // inViewAction, 0.05 s wait, material off, 0.1 s grow to 25, hide, 0.05 s wait,
                // outViewAction, about 0.4 s in all. SetUpdate(true) runs it on unscaled time.
                DOTween.Sequence().Append(mask.rectTransform.DOScale(1, 0.15f)).AppendCallback(
                    delegate ()
                    {
                        mask.material = AssetUtils.GetMaterial("CNBMask");
                    }).AppendInterval(0.05f).AppendCallback(
                        delegate ()
                        {
                            Singleton<CNBData.CNBPrefsHelper>.Instance.SaveToDisk();
                            System.GC.Collect();
                            if (inViewAction != null)
                            {
                                inViewAction();
                            }
                        }
                    ).AppendInterval(0.05f).AppendCallback(
                        delegate ()
                        {
                            mask.material = null;
                        }).Append(mask.rectTransform.DOScale(25, 0.1f)).AppendCallback(
                    delegate ()
                    {
                        mask.gameObject.SetActive(false);
                    }).AppendInterval(0.05f).AppendCallback(
                    delegate ()
                    {
                        if (outViewAction != null)
                        {
                            outViewAction();
                        }
                    }).SetAutoKill().SetUpdate(true);
            }
            else
            {
                if (inViewAction != null)
                {
                    inViewAction();
                }
                if (outViewAction != null)
                {
                    outViewAction();
                }
            }
        }
    }
}
