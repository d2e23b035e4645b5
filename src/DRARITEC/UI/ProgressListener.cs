using UnityEngine;

namespace DRARITEC.UI
{
    public class ProgressListener : MonoBehaviour
    {
        private UIProgressBar _progressBar;

        public void Awake()
        {
            _progressBar = GetComponent<UIProgressBar>();

            // Subscribes to a static event and never unsubscribes, so the handler outlives this
            // object.
            ProgressNotifier.ProgressChanged += progress =>{ _progressBar.value = progress; };
        }
    }
}
