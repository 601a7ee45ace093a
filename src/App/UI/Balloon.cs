/*
 * Drives this object's Animator from UIManager.Instance.StreamResult: on Continue the image is
 * made transparent and animation starts after _StartDelay seconds, and any other result stops it.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App.UI
{
    public class Balloon : ActionBase
    {
        [SerializeField] float _StartDelay = default;

        private void Start()
        {
            var animator = GetComponent<Animator>();
            var image = GetComponent<Image>();
            var stream = UIManager.Instance.StreamResult;
            
            stream
                .Where(s => s == ResultStatus.Continue)
                .Subscribe( _=>
                {
                    image.SetColorA(0f);
                    DelayAction(_StartDelay,()=> animator.enabled = true);
                });

            stream
                .Where(s => s != ResultStatus.Continue)
                .Subscribe( _=>
                {
                    animator.enabled = false;
                    StopAllCoroutines();
                });

            // Starts hidden and idle until a Continue result arrives; these lines run after both
            // subscriptions are in place.
            animator.enabled = false;
            image.SetColorA(0f);
        }
    }
}
