/*
 * Dims the text to a set alpha while its button is not interactable and restores full opacity when
 * the button becomes interactable again, checking once per frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using UnityGame.Core;

namespace UnityGame.App
{
    public class ButtonText : MonoBehaviour
    {
        [SerializeField] Text _Text;
        [SerializeField] Button _Button;
        [SerializeField] float _Alpha = 0.5f;
        
        // Use this for initialization
        void Start()
        {
            // Holds the last applied state, so alpha is set only on a change; because it starts at
            // true, a button disabled from the start is dimmed on the first frame.
            bool isEnable = true;
            
            // ボタン触れない
            gameObject
                .UpdateAsObservable()
                .Where(_ => isEnable)
                .Where(_ => !_Button.interactable)
                .Subscribe(_ => {
                    isEnable = false;
                    // With the default _Alpha of 0.5 the text is drawn at half opacity.
                    _Text.SetColorA(_Alpha);
                });
            
            // ボタン触れる
            gameObject
                .UpdateAsObservable()
                .Where(_ => !isEnable)
                .Where(_ => _Button.interactable)
                .Subscribe(_ => {
                    isEnable = true;
                    _Text.SetColorA(1f);
                });
        }
    }
}
