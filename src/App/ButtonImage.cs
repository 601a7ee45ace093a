/*
 * Polls every frame and shows the image while the button is not interactable and hides it while it
 * is, so the image acts as a disabled-state overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

namespace UnityGame.App
{
    public class ButtonImage : MonoBehaviour
    {
        [SerializeField] Image _Image;
        [SerializeField] Button _Button;
        
        // Use this for initialization
        void Start()
        {
            // ボタン触れる
            gameObject
                .UpdateAsObservable()
                .Where(_ => _Image.enabled)
                .Where(_ => _Button.interactable)
                .Subscribe(_ => {
                    // Each pair of Where filters passes only when the image is out of step with
                    // the button, so enabled is written only on a change.
                    _Image.enabled = false;
                });

            // ボタン触れない
            gameObject
                .UpdateAsObservable()
                .Where(_ => !_Image.enabled)
                .Where(_ => !_Button.interactable)
                .Subscribe(_ => {
                    _Image.enabled = true;
                });
        }
    }
}
