using CNBData;
using CNBGame;
using UnityEngine;

namespace CNBView
{
    /// <summary>
    /// Shows a CNBStatusWidget for each running boost, those running when it opens and each one
    /// started later. A widget removes itself when its boost finishes.
    /// </summary>
    public class CNBDoubleStatuView : MonoBehaviour
    {
        [SerializeField] private GameObject widget;

        private void Start()
        {
            foreach (CNBTimeLimitAdditionFunctionManager.DoubleFunctionType type in CNBGameData.Instance.doubleFunctionTypeList)
            {
                AddWidget(type, CNBTimeLimitAdditionFunctionManager.Instance.GetRemainTime(type));
            }
            CNBTimeLimitAdditionFunctionManager.Instance.OnAdditionFunctionStart += AddWidget;
        }

        private void OnDestroy()
        {
            CNBTimeLimitAdditionFunctionManager.Instance.OnAdditionFunctionStart -= AddWidget;
        }

        private void AddWidget(CNBTimeLimitAdditionFunctionManager.DoubleFunctionType type, long time)
        {
            Instantiate(widget, transform).GetComponent<CNBStatusWidget>().Init(type, time);
        }
    }
}
