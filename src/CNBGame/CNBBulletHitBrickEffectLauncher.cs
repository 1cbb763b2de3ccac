using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CNBGame
{
    /// <summary>
    /// Shows a short splash in the brick's colour where a bullet hit it. The splashes are pooled
    /// children of this object, which shares the brick launcher's origin.
    /// </summary>
    public class CNBBulletHitBrickEffectLauncher : MonoSingleton<CNBBulletHitBrickEffectLauncher>
    {
        public void LaunchBulletHitBrickEffect(Vector2 bulletAnchoredPos, Vector2 brickAnchoredPos, CNBBrick.CNBBrickSize size, Color brickColor)
        {
            // A bullet meets the brick at its edge, so the splash goes where the bullet is.
            GameObject effect = TrashMan.spawn(CNBGameViewConst.BulletHitEffect, bulletAnchoredPos, default(Quaternion));
            effect.transform.SetParent(transform, false);
            effect.transform.localScale = Vector3.one * 0.5f;
            Image image = effect.GetComponent<Image>();
            image.color = brickColor;
            DOTween.Sequence()
                .Append(effect.transform.DOScale(1f, 0.2f))
                .Join(image.DOFade(0f, 0.2f))
                .OnComplete(() => TrashMan.despawn(effect));
        }
    }
}
