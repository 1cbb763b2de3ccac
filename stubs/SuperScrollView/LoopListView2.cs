// Stand-in for SuperScrollView: LoopListView2 builds the list items that fit through the caller's callback.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SuperScrollView
{
    [Serializable]
    public class ItemPrefabConfData
    {
        public GameObject mItemPrefab;
    }

    public class LoopListViewItem2 : MonoBehaviour
    {
        public bool IsInitHandlerCalled { get; set; }
        internal string prefabName;
    }

    public class LoopListView2 : MonoBehaviour
    {
        public List<ItemPrefabConfData> ItemPrefabDataList = new List<ItemPrefabConfData>();
        int count;
        Func<LoopListView2, int, LoopListViewItem2> getItem;
        readonly List<LoopListViewItem2> shown = new List<LoopListViewItem2>();
        readonly List<LoopListViewItem2> pool = new List<LoopListViewItem2>();

        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex)
        {
            count = itemTotalCount;
            getItem = onGetItemByIndex;
            Build(0);
        }

        /// <summary>
        /// The offset argument is ignored in this stub, which only rebuilds the list from that
        /// index; SuperScrollView uses it to shift the panel relative to the item.
        /// </summary>
        public void MovePanelToItemIndex(int index, float offset) => Build(index);

        // A recycled item made from that prefab, or a new one under the list.
        public LoopListViewItem2 NewListViewItem(string itemPrefabName)
        {
            LoopListViewItem2 item = pool.Find(i => i.prefabName == itemPrefabName);
            if (item != null) pool.Remove(item);
            else
            {
                GameObject prefab = ItemPrefabDataList.Find(d => d.mItemPrefab.name == itemPrefabName).mItemPrefab;
                item = Instantiate(prefab, transform).GetComponent<LoopListViewItem2>();
                item.prefabName = itemPrefabName;
            }
            item.gameObject.SetActive(true);
            return item;
        }

        // Recycles the shown items, then asks for items from index first on, stacked downwards
        // until they fill the view height.
        void Build(int first)
        {
            foreach (LoopListViewItem2 i in shown)
            {
                i.gameObject.SetActive(false);
                pool.Add(i);
            }
            shown.Clear();
            if (getItem == null) return;
            for (float y = 0; y < ((RectTransform)transform).sizeDelta.y && first < count; first++)
            {
                LoopListViewItem2 item = getItem(this, first);
                if (item == null) break;
                RectTransform rt = (RectTransform)item.transform;
                rt.anchoredPosition = new Vector2(0, -y);
                y += rt.sizeDelta.y;
                shown.Add(item);
            }
        }
    }
}
