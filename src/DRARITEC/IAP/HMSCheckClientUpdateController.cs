/*
 * On Awake, runs the client update check and then loads the next scene in build order without
 * waiting for the check's result.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRARITEC.IAP
{
    public class HMSCheckClientUpdateController : MonoBehaviour
    {
        void Awake()
        {
            CheckClientUpdateHelper helper = new CheckClientUpdateHelper();
            helper.CheckUpdates();
            ContinueApplication();
        }

        private static void ContinueApplication()
        {
            // Requires a scene at buildIndex + 1; for example, from scene 0 it loads scene 1.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
}
