/*
 * Receives click and cancel-button callbacks from a LiveOps popup.
 */
namespace IgaworksUnityAOS
{
    internal interface IgawLiveOpsPopupUnityEventListener
    {
        void onPopupClick();

        void onCancelPopupBtnClick();
    }
}
