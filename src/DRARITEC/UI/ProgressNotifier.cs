/*
 * Static broadcast point: OnProgressChanged passes a progress value to every ProgressChanged
 * subscriber and does nothing when there are none.
 */
namespace DRARITEC.UI
{
    public class ProgressNotifier 
    {
        public static event System.Action<float> ProgressChanged;

        public static void OnProgressChanged(float progress)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(progress);
            }
        }
    }
}
