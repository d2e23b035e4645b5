using UnityEngine;

namespace DRARITEC.UI
{
    public class ProgressListener : MonoBehaviour
    {
        private UIProgressBar _progressBar;

        public void Awake()
        {
            _progressBar = GetComponent<UIProgressBar>();

            // The static event outlives this object, so the handler is removed when it is destroyed.
            ProgressNotifier.ProgressChanged += OnProgressChanged;
        }

        private void OnProgressChanged(float progress)
        {
            _progressBar.value = progress;
        }

        public void OnDestroy()
        {
            ProgressNotifier.ProgressChanged -= OnProgressChanged;
        }
    }
}
