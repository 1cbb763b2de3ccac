/*
 * Fills a loading bar toward a target received by notification and loads the main scene once the
 * bar is full. Progress arrives through the OnLoadingProgressChange observer registered in Awake.
 * Update steps the bar 0.01 per frame toward that target. A network-error entry toggles the
 * no-network panel, and hiding that panel reruns game setup after 1s.
 */
using System;
using System.Collections.Generic;
using CNBRoot;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CNBView
{
   /// <summary>
   /// Keys read from the notification data: Progress must hold a boxed float and NetworkError a
   /// boxed bool, as the unboxing casts require.
   /// </summary>
   public class CNBLoadingViewNotificationConst
   {
      public const string Progress = "progress";
      public const string NetworkError = "NetworkError";
   }
   
   public class CNBLoadingView : MonoBehaviour
   {
      private Dictionary<string, GameObject> _allObjects;
       RectTransform process;
       Transform processUp;
       float currentProgress = 0.1f;
       public float speed;
       public float pad;
       float time;
       Vector3 startPos;
       float targetProgress=0;
       public CNBWindowBase noNetworkView;

       private void Awake()
       {
          NotificationCenter.DefaultCenter
             .AddObserver(this,
                "OnLoadingProgressChange");
           _allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
           process = _allObjects["Process"].GetComponent<RectTransform>();
           processUp = _allObjects["ProcessUp"].transform;
           startPos = processUp.localPosition;
           noNetworkView.AfterMaskHideAnim += () =>
           {
              noNetworkView.gameObject.SetActive(false);
              MonoSingleton<DelayInvokeUtils>.Instance.DelayInvoke(() =>
              {
                 MonoSingleton<CNBGameSetUp>.Instance.DoSetup();
              },1f);
           };
       }

       private void OnDestroy()
       {
          NotificationCenter.DefaultCenter
             .RemoveObserver(this,
                "OnLoadingProgressChange");
       }

       public void OnLoadingProgressChange(NotificationCenter.Notification notification)
       {
          var data= notification.data;
          if (data!=null)
          {
             if (data.ContainsKey(CNBLoadingViewNotificationConst.Progress))
             {
                // Any value of 0.8 or more becomes 1, so the bar finishes and triggers the scene
                // load. For example, 0.85 becomes 1.
                targetProgress = (float) data[CNBLoadingViewNotificationConst.Progress];
                if (targetProgress>=0.8f)
                {
                   targetProgress = 1;
                }
             }
             else if (data.ContainsKey(CNBLoadingViewNotificationConst.NetworkError))
             {
                bool show = (bool) data[CNBLoadingViewNotificationConst.NetworkError];
                noNetworkView.gameObject.SetActive(show);
             }
          }
       }

       private void StartMainSence()
       {
          SceneManager.LoadScene("CNB_Main");
       }

       private void Update()
       {
          // Starting at 0.1, the bar reaches 1 after about 90 frames once the target is 1. The
          // width is progress times 846, e.g. 0.5 gives 423. The load runs on the frame progress
          // clamps to 1, and never again, because this guard then fails.
          if (currentProgress<targetProgress)
          {
             currentProgress += 0.01f;
             if (currentProgress >= 1)
             {
                currentProgress = 1;
             }
             float size = currentProgress * 846;
             process.sizeDelta=new Vector2(size, 56);
             if (currentProgress == 1)
             {
                StartMainSence();
             }
          }
       } 
   }
}
