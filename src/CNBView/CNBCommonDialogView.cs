/*
 * Dialog window whose close button calls Dismiss; base setup runs once in Awake and OnStart on
 * each enable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    public class CNBCommonDialogView : CNBWindowBase {

        [SerializeField]
        private Button close;

        void Awake()
        {
            OnAwake();
            close.onClick.AddListener(Dismiss);
        }

        private void OnEnable()
        {
            OnStart();
        }
    }
}
