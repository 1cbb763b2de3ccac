/*
 * Drives the gun carriage's visuals: head recoil and muzzle flash while firing, head tinting, a
 * blinking invincibility period, and movement passed on to the wheel container. Awake caches child
 * objects by name, so children named Head, WheelContainer and FireEffect must exist before any
 * other method runs. StartFire and StopFire share the _inFire flag and the head sequence. Looping
 * fire keeps one sequence and restarts it, while a single shot builds a throwaway one. Invincible
 * blinks the carriage through a CanvasGroup that Awake adds.
 */
using System.Collections;
using System.Collections.Generic;
using CNBGame;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CNBGameGunCarriage
{
    public class CNBGunCarriageModel : MonoBehaviour
    {
        private Dictionary<string, GameObject> _allObjects;
        private GameObject _head;
        private GameObject _body;
        public CNBView.CNBSkinManager.CannonType CurCannonType;

        private Sequence _headAnima;
        private CNBGunCarriageWheelContainer _cnbGunCarriageWheelContainer;
        /// <summary>
        /// Checked by each finished flash cycle; clearing it in StopFire ends the chain of flashes.
        /// </summary>
        private bool _inFire;
        private GameObject _fireEffectObj;
        /// <summary>
        /// Start position and scale of the flash, captured in Awake; each flash cycle jitters
        /// around this position and scales from the x of this scale.
        /// </summary>
        private Vector3 _fireEffectInitialPosition;
        private Vector3 _fireEffectInitialScale;
        /// <summary>
        /// Size factors for the flash peak, one picked at random each cycle.
        /// </summary>
        private List<float> _fireScaleList = new List<float> {
            1f, 0.8f, 0.7f,0.6f,  0.4f
        };
        private Rect _fireAppearPosition = Rect.zero;


        private void Awake()
        {
            _allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
            _head = _allObjects["Head"];
            _cnbGunCarriageWheelContainer = _allObjects["WheelContainer"].GetComponent<CNBGunCarriageWheelContainer>();
            _fireEffectObj = _allObjects["FireEffect"];
            _fireEffectInitialPosition = _fireEffectObj.transform.localPosition;
            _fireEffectInitialScale = _fireEffectObj.transform.localScale;
            gameObject.AddComponent<CanvasGroup>();
        }

        public void StartFire(bool loop)
        {
            _inFire = true;
            HeadAnima(loop);
            FireAnim(loop);
        }

        #region Animation
        private void HeadAnima(bool loop, System.Action headToBottom = null)
        {
            // A looping sequence that is already built is reused. A one-shot call, or the first
            // looping call, builds a new sequence and kills any previous one first.
            if (_headAnima == null || !loop)
            {
                if (_headAnima != null)
                {
                    _headAnima.Kill();
                }
                var headTransform = _head.transform as RectTransform;
                // x is captured once so the tween moves the head only vertically.
                var headAnchors = headTransform.anchoredPosition;
                // One recoil moves the head down to y -15 in 0.06 s and back to 0 in 0.06 s;
                // headToBottom runs at the lowest point.
                _headAnima = DOTween.Sequence()
                    .Append(DOTween.To(() => headTransform.anchoredPosition.y, v => headTransform.anchoredPosition = new Vector2(headAnchors.x, v), -15f, 0.06f).OnComplete(() =>
                    {
                        if (headToBottom != null)
                        {
                            headToBottom();
                        }
                    }))
                    .Append(DOTween.To(() => headTransform.anchoredPosition.y, v => headTransform.anchoredPosition = new Vector2(headAnchors.x, v), 0f, 0.06f));
                if (loop)
                {
                    // -1 loops with Yoyo repeats the recoil endlessly until StopFire pauses it.
                    _headAnima.SetLoops(-1, LoopType.Yoyo);
                }
                else
                {
                    _headAnima.SetLoops(1);
                }
                _headAnima = _headAnima.SetEase(Ease.Linear);
                _headAnima.Play();
                if (!loop)
                {
                    // A one-shot sequence is not kept, so the next looping call builds a fresh one
                    // instead of restarting this one.
                    _headAnima = null;
                }
            }
            else
            {
                _headAnima.Restart();
            }
        }

        private void FireAnim(bool loop)
        {
            _fireEffectObj.SetActive(true);
            Image fireEffect = _fireEffectObj.GetComponent<Image>();
            LoadFireAnima(loop, _fireEffectObj, fireEffect);
        }

        private void LoadFireAnima(bool loop, GameObject obj, Image fireEffect)
        {
            // Each flash moves up to 2 units from the start position in x and y and adds 180
            // degrees to the y rotation, mirroring the sprite on alternate cycles.
            obj.transform.localPosition = _fireEffectInitialPosition + new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f));
            obj.transform.localEulerAngles += new Vector3(0, 180, 0);
            // One cycle lasts 0.06 s: scale to a random fraction of the start scale while fading
            // in, then return to full scale while fading out. On completion the cycle calls itself
            // again as long as loop and _inFire hold.
            DOTween.Sequence()
                .Append(obj.transform.DOScale(_fireEffectInitialScale.x * _fireScaleList[Random.Range(0, _fireScaleList.Count)], 0.03f)).Join(fireEffect.DOFade(1, 0.03f))
                .Append(obj.transform.DOScale(_fireEffectInitialScale.x, 0.03f)).Join(fireEffect.DOFade(0, 0.03f))
                .SetAutoKill(true).OnComplete(() =>
                {
                    if (loop && _inFire)
                    {
                        LoadFireAnima(loop, obj, fireEffect);
                    }
                });
        }

        public void StopFire()
        {
            // Clearing _inFire first makes a flash cycle that completes stop instead of scheduling
            // another.
            _inFire = false;
            DOTween.Kill(_allObjects["FireEffect"]);
            DOTween.Kill(_allObjects["FireEffect"].GetComponent<Image>());
            _allObjects["FireEffect"].SetActive(false);
            DOTween.Kill(_head);
            // _headAnima is null before the first looping fire and after a one-shot recoil.
            if (_headAnima != null)
            {
                _headAnima.Pause();
            }
            (_head.transform as RectTransform).anchoredPosition = Vector2.zero;
        }
        #endregion

        public void ChangeGunCarriageColor(Color changeColor, bool needChangeImmediately = true)
        {
            // An immediate tint sets the head image colour at once; otherwise the game
            // controller's twinkle coroutine runs on this component.
            if (needChangeImmediately)
            {
                _head.GetComponent<Image>().color = changeColor;
            }
            else
            {
                StartCoroutine(MonoSingleton<CNBGameController>.Instance.TargetColorTwinkle(_head.GetComponent<Image>(), changeColor));
            }
            
        }
        

        public void Invincible(System.Action end)
        {
            StartCoroutine(GunCarriageFlash(GetComponent<CanvasGroup>(), end));
        }

        /// <summary>
        /// Particles are parked at this far-off local position while the carriage is hidden and
        /// returned when it shows.
        /// </summary>
        private Vector2 particleMovePos = new Vector2(3000,3000);
        private IEnumerator GunCarriageFlash(CanvasGroup target, System.Action end)
        {
            if (_allObjects.ContainsKey("LeftParticle"))
            {
                Transform LeftParticle = _allObjects["LeftParticle"].transform;
                Transform RightParticle = _allObjects["RightParticle"].transform;
                Vector3 LeftPos = LeftParticle.localPosition;
                Vector3 RightPos = RightParticle.localPosition;
                // Each blink hides for 0.15 s and shows for 0.1 s, and 16 loops make 4 s.
                // SetUpdate(true) and WaitForSecondsRealtime run on unscaled time, so the blink
                // also runs while the time scale is zero.
                var tweener = DOTween.Sequence().Append(target.DOFade(0f, 0f)).AppendCallback(()=> {
                    LeftParticle.localPosition = particleMovePos;
                    RightParticle.localPosition = particleMovePos;
                }).AppendInterval(0.15f).Append(target.DOFade(1f, 0f)).AppendCallback(()=> {
                    LeftParticle.localPosition = LeftPos;
                    RightParticle.localPosition = RightPos;
                }).AppendInterval(0.1f).SetLoops(16).SetAutoKill(true).SetUpdate(true);
                // After the invincible time the blink is paused wherever it stands, so alpha and
                // particle positions are forced back to visible before end runs.
                yield return new WaitForSecondsRealtime(CNBGameDataSetting.AfterGameRevivalGunCarriageInvincibleTime);
                tweener.Pause();
                target.DOFade(1f, 0f);
                LeftParticle.localPosition = LeftPos;
                RightParticle.localPosition = RightPos;
            }
            else
            {
                var tweener = DOTween.Sequence().Append(target.DOFade(0f, 0f)).AppendInterval(0.15f).Append(target.DOFade(1f, 0f)).AppendInterval(0.1f)
                    .SetLoops(16).SetAutoKill(true).SetUpdate(true);
                yield return new WaitForSecondsRealtime(CNBGameDataSetting.AfterGameRevivalGunCarriageInvincibleTime);
                tweener.Pause();
                target.DOFade(1f, 0f);
            }
            if (end != null)
            {
                end();
            }
        }

        #region WheelContainer
        public void ChangeSkin()
        {
            _cnbGunCarriageWheelContainer.AdjustPosition();
        }

        public void DragMove(float deltaDistance, bool needSmooth)
        {
            // DragMove and ResetWheelRotation do nothing when WheelContainer has no
            // CNBGunCarriageWheelContainer component; ChangeSkin does not check for it.
            if (_cnbGunCarriageWheelContainer != null)
            {
                _cnbGunCarriageWheelContainer.Move(deltaDistance, needSmooth);
            }
        }

        public void ResetWheelRotation()
        {
            if (_cnbGunCarriageWheelContainer != null)
            {
                _cnbGunCarriageWheelContainer.ResetWheelRotation();
            }
        }
        #endregion
    }
}
