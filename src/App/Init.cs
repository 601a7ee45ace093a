/*
 * Startup component: it disables logging in Awake, then in Start initializes two SDKs, asks for
 * notification permission and loads the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace UnityGame.App
{
    /// <summary>
    /// 起動時
    /// </summary>
    public class Init : MonoBehaviour
    {
        /// <summary>
        /// デバッグログを表示しない
        /// </summary>
        private void Awake()
        {
            // Setting this in Awake turns off Debug output for the whole app before any Start
            // runs.
            Debug.unityLogger.logEnabled = false;
        }

        /// <summary>
        /// 実行時
        /// </summary>
        private void Start()
        {
            SetupSdk();
            Plugins.PermitNotification();
            // Build index 1 replaces this scene, so the SDK setup and permission request above run
            // first.
            SceneManager.LoadScene(1);
        }

        /// <summary>
        /// SDKセットアップ
        /// </summary>
        private void SetupSdk()
        {
            {
                // SDK Partytrack
                Partytrack.start(DefineSdk.PartyTrackId, "YOUR_PARTYTRACK_APP_KEY");
            }
            {
                // SDK Adbrix
                IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
                // These two calls follow InitPlugin in this block.
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startApplication();
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
            }
        }
    }
}
