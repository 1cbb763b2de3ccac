using CNBWindow;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    /// <summary>
    /// Waits for a network call ("Loading" shown), then turns into a tip with a title, a message
    /// and an ok button that closes the view.
    /// </summary>
    public class CNBInternetLoadingView : MonoBehaviour
    {
        [SerializeField] private GameObject loading;
        [SerializeField] private GameObject tip;
        [SerializeField] private Text title;
        [SerializeField] private Text message;
        [SerializeField] private Button ok;

        private void Start()
        {
            ok.onClick.AddListener(() => CNBTopWindow.Instance.CloseView("CNBInternetLoadingView"));
        }

        public void ShowLoading()
        {
            loading.SetActive(true);
            tip.SetActive(false);
        }

        public void Init(string titleText, string messageText)
        {
            title.text = titleText;
            message.text = messageText;
        }

        public void OpenTip()
        {
            loading.SetActive(false);
            tip.SetActive(true);
        }
    }
}
