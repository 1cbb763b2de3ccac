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
            // The splash sits on the brick's edge, on the line from its centre to the bullet.
            Vector2 direction = bulletAnchoredPos - brickAnchoredPos;
            float length = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float radius = CNBGameDataSetting.BrickSizeList[(int)size] / 2f;
            Vector2 position = length > radius ? brickAnchoredPos + direction * (radius / length) : bulletAnchoredPos;

            GameObject effect = TrashMan.spawn(CNBGameViewConst.BulletHitEffect, position, default(Quaternion));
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
