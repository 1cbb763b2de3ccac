using System.Collections.Generic;
using System.Linq;
using CNBData;
using CNBRoot;
using CNBWindow;
using UnityEngine;

namespace CNBView
{
    public enum WindowType
    {
        SpinGuide,
        CannonGuide,
        UnlockMap,
        OfflineBonus
    }

    /// <summary>
    /// Home-screen pop-ups, opened one at a time in the order queued: the next one opens once
    /// the last one has closed and the home screen is in front again (a guide leads on to
    /// another view). Leaving the home screen drops what is left.
    /// </summary>
    public class CNBMainViewWindowQueue : MonoSingleton<CNBMainViewWindowQueue>
    {
        private readonly Queue<WindowType> _queue = new Queue<WindowType>();
        private GameObject _current;
        // Views in the home screen's layer when the queue began; more means one is over it.
        private int _homeLayerViews;

        public void EnQueue(WindowType type)
        {
            _queue.Enqueue(type);
        }

        public void OpenViewInQueue()
        {
            _homeLayerViews = WindowManager.GetView("HomeView/CNBHomeView").transform.parent.childCount;
            OpenNext();
        }

        // The guides and the offline bonus tell nobody when they close, so the queue watches for
        // the open view to go.
        private void Update()
        {
            if (_current == null)
            {
                OpenNext();
            }
        }

        private void OpenNext()
        {
            while (_current == null)
            {
                GameObject home = WindowManager.GetView("HomeView/CNBHomeView");
                if (_queue.Count == 0 || !home)
                {
                    _queue.Clear();
                    return;
                }
                if (CNBTransitionMask.Instance.IsPlaying || home.transform.parent.childCount > _homeLayerViews)
                {
                    return;
                }
                _current = Open(_queue.Dequeue());
            }
        }

        private GameObject Open(WindowType type)
        {
            GameObject view = null;
            switch (type)
            {
                case WindowType.SpinGuide:
                    view = CNBTopWindow.Instance.ShowView("CNBSpinGuideView");
                    view.GetComponent<CNBSpinGuideView>().SetTarget();
                    CNBGameData.Instance.HasShowSpinGuide = true;
                    break;
                case WindowType.CannonGuide:
                    view = CNBTopWindow.Instance.ShowView("CNBCannonGuideView");
                    view.GetComponent<CNBCannonGuideView>().SetTarget();
                    CNBGameData.Instance.HasShowCannonGuide = true;
                    break;
                case WindowType.UnlockMap:
                    // The map may have been shown meanwhile (e.g. by a fire-speed upgrade).
                    var ready = CNBSkinManager.Instance.ReadyUnlockSkinDic;
                    if (ready.Count > 0)
                    {
                        view = WindowManager.ShowView("CNBUnlockMapView", WindowLevel.Max);
                        CNBUnlockMapView unlock = view.GetComponent<CNBUnlockMapView>();
                        unlock.initData(ready.Values.First());
                        unlock.OnCloseWindow = () => { _current = null; OpenNext(); };
                    }
                    break;
                case WindowType.OfflineBonus:
                    view = CNBTopWindow.Instance.ShowView("CNBOfflineBonusView");
                    break;
            }
            return view;
        }
    }
}
