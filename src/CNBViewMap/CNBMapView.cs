/*
 * Shows the map as an endlessly scrolling list of CNBMapItem rows and slides its content panel in
 * or out. Awake finds the list component, and Start starts it with int.MaxValue items. The list
 * then pulls each visible row through OnGetItemByIndex, which creates or reuses a row and hands it
 * its index.
 */
using System.Collections.Generic;
using CNBGame;
using DG.Tweening;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;

namespace CNBViewMap
{
    public class CNBMapView:MonoBehaviour
    {

        private LoopListView2 _loopListView;

        private Dictionary<string, GameObject> _allObjects;
        
        private void Awake()
        {
            _allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
            _loopListView = _allObjects["ScrollView"].GetComponent<LoopListView2>();
        }

        private void GenaratePath()
        {
            
        }

        private void GenerateSingleContent()
        {
            
        }
        
        public void JumpToIndex(int index)
        {
            _loopListView.MovePanelToItemIndex(index,0);
        }

        // Start is called before the first frame update
        private void Start()
        {
            _loopListView.InitListView(int.MaxValue,OnGetItemByIndex);
        }
        
        //InitLoopListView的第一个参数数据数量，第二个参数是数据源 总量 为int.maxvalue
        LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
        {
            // Negative indices get no row, which bounds the list at index 0.
            if (index < 0)
            {
                return null;
            }
            LoopListViewItem2 loopListViewItem2 = listView.NewListViewItem("CNBMapItem");
            var item = loopListViewItem2.GetComponent<CNBMapItem>();
            CNBMapItem.MapItemInfo itemInfo = new CNBMapItem.MapItemInfo
            {
                index = index,
            };
            
            // A row's first use calls Init; a recycled row only gets Refresh, which redraws it
            // with the new index.
            if (!loopListViewItem2.IsInitHandlerCalled)
            {
                loopListViewItem2.IsInitHandlerCalled = true;
                item.Init(itemInfo);
            }
            else
            {
                item.Refresh(itemInfo);
            }
            return loopListViewItem2;
        }
        public void Show()
        {
            _allObjects["MapContent"].transform.DOLocalMoveX(0, 0.6f);
        }

        public void Hide()
        {
           // Slides the panel 1080 units left over 0.6 s; Show returns it to x = 0.
           _allObjects["MapContent"].transform.DOLocalMoveX(-1080, 0.6f);
        }
    }
}
