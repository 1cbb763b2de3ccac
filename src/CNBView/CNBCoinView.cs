/*
 * Shows the player's coin count and a tappable coin button that opens the diamond store on its
 * coin section behind a transition. Coin changes from the data manager redraw the number, coin
 * gains from the game controller pulse the button, and both subscriptions are dropped in
 * OnDestroy. An add image pops in or out with a scale animation, and its state also sets whether
 * the button is interactable. Tapping the icon repeatedly during play opens the debug view.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
public class CNBCoinView : MonoBehaviour {
   
    [SerializeField]
    private Text coinNum;

    public Transform coinUI;
    [SerializeField]
    private Image addImg;

    private bool _canClick = true;

    public Image Icon;

    int _debugTriggerTimes = 0;

    private void Start()
    {
        // The button is usable only while the add image is active in its own right.
        coinUI.gameObject.GetComponent<Button>().interactable = addImg.gameObject.activeSelf;
        ShowCoin();
        Singleton<CNBData.CNBDataMananger>.Instance.OnCoinChange += ShowCoin;
        MonoSingleton<CNBGame.CNBGameController>.Instance.WhenAddCoin += WhenAddCoin;
        CustomEventListener.Get(Icon.gameObject).onClick =  (GameObject go) => {
            if (MonoSingleton<CNBGame.CNBGameController>.Instance.CurGameStatus==CNBGame.CNBGameStatus.Gaming)
            {
                // The counter is never reset, so the 11th tap during play and every tap after it
                // open the debug view.
                _debugTriggerTimes++;
                if (_debugTriggerTimes > 10)
                {
                    CNBDebug.CNBDebugController.ShowDebugView();
                }
            }
        };

        coinUI.gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "add_diamonds", null);
            MonoSingleton<CNBRoot.CNBTransitionMask>.Instance.PlayOnce(() =>
            {
                var diamondStoreView = Singleton<CNBWindow.CNBTopWindow>.Instance.ShowView("StoreView/CNBDiamondStoreView").GetComponent<CNBDiamondStoreView>();
                diamondStoreView.MoveToCoinView();
            },
            () => {
                Hashtable hashtable = new Hashtable();
                hashtable.Add("HideCoinsAdd", false);
                hashtable.Add("DiamondAddStatu", false);
                hashtable.Add("WithAnim", false);
                NotificationCenter.DefaultCenter.PostNotification(this, CNBGame.CNBGameNotificationConst.OnUserPackageShowStateChange, hashtable);
            });
        });

        if (addImg.gameObject.activeSelf)
        {
            // Pop-in: From makes the first step grow from 0 to the current scale, then BigScale,
            // SmallScale and 1, taking 0.11 + 0.11 + 0.183 + 0.037 = 0.44 s.
            DOTween.Sequence().Append(addImg.transform.DOScale(0, 0.11f).From()).Append(addImg.transform.DOScale(CNBGame.CNBGameDataSetting.BigScale, 0.11f)).Append(addImg.transform.DOScale(CNBGame.CNBGameDataSetting.SmallScale, 0.183f))
                .Append(addImg.transform.DOScale(1, 0.037f)).SetAutoKill(true);
        }
    }
    public void UpdateAddImg(bool show,bool withAnim = true)
    {
        // Outside the home view the button is disabled and the add image is left as it is.
        if (!WindowManager.GetView("HomeView/CNBHomeView"))
        {
            coinUI.gameObject.GetComponent<Button>().interactable = false;
            return;
        }

        coinUI.gameObject.GetComponent<Button>().interactable = show; 
        if (withAnim)
        {
            if (show)
            {
                DOTween.Sequence().Append(addImg.transform.DOScale(0, 0.11f).From()).Append(addImg.transform.DOScale(CNBGame.CNBGameDataSetting.BigScale, 0.11f)).Append(addImg.transform.DOScale(CNBGame.CNBGameDataSetting.SmallScale, 0.183f))
                    .Append(addImg.transform.DOScale(1, 0.037f)).SetAutoKill(true);
            }
            else
            {
                // Only plays the pop-out when the image is not already scaled to 0; its steps also
                // total 0.44 s.
                if (addImg.transform.localScale.x> 0)
                {
                    DOTween.Sequence().Append(addImg.transform.DOScale(CNBGame.CNBGameDataSetting.SmallScale, 0.037f))
                    .Append(addImg.transform.DOScale(CNBGame.CNBGameDataSetting.BigScale, 0.183f)).Append(addImg.transform.DOScale(0, 0.22f))
                    .SetAutoKill(true);
                }
            }
                
        }
        else
        {
            // Without the animation flag the image just scales to 1 or 0 in 0.11 seconds, as show
            // asks.
            addImg.transform.DOScale(show ? 1 : 0, 0.11f);
        }

    }
    

    private void OnDestroy()
    {
        // Unsubscribing here keeps the singletons from calling into a destroyed view.
        Singleton<CNBData.CNBDataMananger>.Instance.OnCoinChange -= ShowCoin;
        MonoSingleton<CNBGame.CNBGameController>.Instance.WhenAddCoin -= WhenAddCoin;
    }

    private void ShowCoin()
    {
        int num = Singleton<CNBData.CNBDataMananger>.Instance.Coin;
        coinNum.text = Singleton<CNBData.CNBDataMananger>.Instance.NumberFormat(num,false);
    }

    private void WhenAddCoin()
    {
        // Pulses to 1.2 and back in 0.2 s in all.
        DOTween.Sequence().Append(coinUI.DOScale(Vector3.one * 1.2f, 0.1f).SetEase(Ease.Linear))
            .Append(coinUI.DOScale(Vector3.one, 0.1f).SetEase(Ease.Linear));
    }
    /// <summary>
    /// 金币数字放大动画
    /// </summary>
    public void CoinScaleAnimation()
    {
        // SetUpdate(true) runs on unscaled time, so the pulse still plays while Time.timeScale is
        // 0.
        DOTween.Sequence().Append(coinNum.transform.DOScale(Vector3.one * 1.2f, 0.08f).SetEase(Ease.Linear))
                    .Append(coinNum.transform.DOScale(Vector3.one, 0.08f).SetEase(Ease.Linear)).SetUpdate(true).SetAutoKill(true);
    }

    /// <summary>
    /// 改变显示位置
    /// </summary>
    public void ChangeViewPosition(bool isShowDiamond)
    {
        RectTransform rectTrans = coinUI.transform as RectTransform;
        // Both anchors get the same point, so the coin UI sits at x 0.407 when isShowDiamond is
        // true, else at 0.704, always at y 0.945.
        float anchorX = isShowDiamond ? 0.407f : 0.704f;
        rectTrans.anchorMin = new Vector2(anchorX, 0.945f);
        rectTrans.anchorMax = new Vector2(anchorX, 0.945f);
    }
}
}
