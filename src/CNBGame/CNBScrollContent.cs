/*
 * Turns a horizontal ScrollRect into a paged selector where item i rests at normalized position
 * i/(n-1), n being the number of children of the content. Init selects the equipped skin of the
 * chosen store type and jumps to it. While dragging, OnDrag moves index and its rest position
 * startNorPos each time the view passes half a step. On release, OnEndDrag either flicks one item
 * (when no step was crossed) or lets MoveObject coast and pick the nearest item. Every landing
 * ends in MoveToObject, which eases the view to startNorPos, and StopAllCoroutines in Init and
 * OnBeginDrag cancels any landing still running.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace CNBGame
{
    public class CNBScrollContent : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        private ScrollRect rect;
        private RectTransform content;//内容面板
        /// <summary>
        /// Pointer x at drag start; OnEndDrag compares the release x against it for flick direction
        /// and coasting time.
        /// </summary>
        private float preX;//开始约束鼠标状态
        [HideInInspector]
        public int index;//约束项目当前下标
        /// <summary>
        /// Normalized rest position of the current index, index/(n-1); OnDrag measures drift from
        /// it.
        /// </summary>
        private float startNorPos;//起始块时
        /// <summary>
        /// Counts the item steps OnDrag took during the current drag; zero at release means a
        /// flick. OnEndDrag resets it.
        /// </summary>
        private int moveIndex;
        private bool isMoving;
        /// <summary>
        /// Scale given to the equipped item's child in Init.
        /// </summary>
        private float selectSize = 1.4f;
        public CNBStoreItem.SkinType curStore;
        private int curIndex;
        public void Init()
        {
            StopAllCoroutines();
            rect = GetComponent<ScrollRect>();
            content = rect.content;
            switch (curStore)
            {
                case CNBStoreItem.SkinType.Map:
                    // Order is 1-based, so subtracting one gives the child index.
                    curIndex = Singleton<CNBView.CNBSkinManager>.Instance.MapConditionDic[Singleton<CNBData.CNBDataMananger>.Instance.CurrentMapSkinID].Order - 1;
                    break;
                case CNBStoreItem.SkinType.Cannon:
                    // Cannons use their position in the store list rather than an Order value.
                    curIndex = Singleton<CNBView.CNBSkinManager>.Instance.CannonShowInStoreList.FindIndex(s=>s == Singleton<CNBData.CNBDataMananger>.Instance.CurrentCannonSkinID);
                    break;
                case CNBStoreItem.SkinType.Bullet:
                    curIndex = Singleton<CNBView.CNBSkinManager>.Instance.BulletConditionDic[Singleton<CNBData.CNBDataMananger>.Instance.CurrentBulletSkinID].Order - 1;
                    break;
            }
            if (content.childCount > 0)
            {
                content.GetChild(curIndex).localScale = Vector3.one * selectSize;
            }
            // Forces a canvas update so the content layout includes all children before the
            // normalized position is applied.
            Canvas.ForceUpdateCanvases();
            // For example, with 5 children and curIndex 3 the view goes to 3/4 = 0.75.
            rect.horizontalNormalizedPosition = curIndex / (content.childCount - 1f);
            index = curIndex;
            startNorPos = rect.horizontalNormalizedPosition;
        }
        //获取鼠标点击时水平位置
        public void OnBeginDrag(PointerEventData eventData)
        {
            preX = eventData.position.x;
            // Cancels any coasting or easing coroutine so the pointer alone drives the view.
            StopAllCoroutines();
            isMoving = false;
        }
        //鼠标停止时判断其他项目是否靠近
        public void OnEndDrag(PointerEventData eventData)
        {
            // Clamps the rest position when the release happens in the elastic overscroll beyond
            // either end.
            if (rect.horizontalNormalizedPosition > 1)
            {
                startNorPos = 1;
            }
            else if (rect.horizontalNormalizedPosition < 0)
            {
                startNorPos = 0;
            }
            if (moveIndex == 0)
            {
                //判断结束时拖动状态趋势，并确定拖动
                if (eventData.position.x - preX > 0 && index > 0)
                {
                    index--;
                    startNorPos = index / (content.childCount - 1f);
                }
                else if (eventData.position.x - preX < 0 && index < content.childCount - 1)
                {
                    index++;
                    startNorPos = index / (content.childCount - 1f);
                }
                // The flick has picked its item, so it moves there without coasting to the nearest.
                StartCoroutine(MoveToObject(rect.horizontalNormalizedPosition, startNorPos, moveDur));
                return;
            }
            moveIndex = 0;
            // Coasting time grows with drag distance at 0.002 s per pixel, capped at 1 s: a 300 px
            // drag coasts 0.6 s.
            float time = Mathf.Clamp(Mathf.Abs(eventData.position.x - preX) * 0.002f, 0, 1f);
            StartCoroutine(MoveObject(time));
        }
        //协程调用
        //当鼠标开始抬起时，匀减速度
        //移动到最近项目
        IEnumerator MoveObject(float time)
        {
            float dur = 0f ;
            // The normalized step between neighbouring items is 1/curChildCount.
            float curChildCount = content.childCount - 1f;
            while (dur <= time )
            {
                dur += Time.deltaTime;
                // decelerationRate falls linearly from 0.03 to 0, so the ScrollRect's inertia dies
                // out by the end of the coasting time.
                rect.decelerationRate = Mathf.Lerp(0.03f, 0f, dur / time);
                // index follows the nearest item while the view coasts.
                index = Mathf.Clamp(Mathf.RoundToInt(rect.horizontalNormalizedPosition * curChildCount), 0, content.childCount-1);
                yield return null;
            }
            // Rounds to the nearest item: with 5 children (step 0.25) at 0.6, floor gives 2, the
            // offset 0.1 is under half a step (0.125), so the target is 0.5; at 0.65 the target
            // would be 0.75.
            int curPreIndex = Mathf.FloorToInt(curChildCount * rect.horizontalNormalizedPosition);
            if (Mathf.Abs(rect.horizontalNormalizedPosition - curPreIndex / curChildCount) > 0.5f / curChildCount)
            {
                startNorPos = (curPreIndex + 1) / curChildCount;
            }
            else
            {
                startNorPos = curPreIndex / curChildCount;
            }
            // Clamping keeps an overscrolled position from targeting an item past either end, and
            // index is recomputed from the clamped target.
            startNorPos = Mathf.Clamp01(startNorPos);
            index = Mathf.RoundToInt(startNorPos * curChildCount);
            StartCoroutine(MoveToObject(rect.horizontalNormalizedPosition, startNorPos, moveDur));
        }
        private  const float moveDur = 0.45f;
        //起始状态到结束状态的匀速插值
        IEnumerator MoveToObject(float startPos, float endPos, float time)
        {
            float dur = 0;
            while (dur <= time)
            {
                dur += Time.deltaTime;
                rect.horizontalNormalizedPosition = Mathf.Lerp(startPos, endPos, Mathf.Pow(dur / time, 4));
                yield return null;
            }
        }

        //超过预设距离时的两侧条目移动
        public void OnDrag(PointerEventData eventData)
        {
            // Half a step is the switch point: with 5 children, drifting more than 0.125 from
            // startNorPos advances index and re-centres startNorPos on the new item, so one long
            // drag can step several times.
            if ((rect.horizontalNormalizedPosition - startNorPos) > 1 / ((content.childCount  - 1f) *2 )
                && index < content.childCount - 1)
            {
                moveIndex++;
                index++;
                startNorPos = index / (content.childCount - 1f);
            }
            else if ((rect.horizontalNormalizedPosition - startNorPos) < -1 / ((content.childCount  - 1f) *2 )
                && index > 0)
            {
                moveIndex++;
                index--; 
                startNorPos = index / (content.childCount - 1f);
            }
        }
        /// <summary>
        /// Eases to whatever item index holds over 0.5 s; it does not stop coroutines already
        /// running.
        /// </summary>
        public void MoveScroll()
        {
            startNorPos = index / (content.childCount - 1f);
            StartCoroutine(MoveToObject(rect.horizontalNormalizedPosition,startNorPos, 0.5f));
        }
    }
}
