/*
 * Places this RectTransform midway between the world positions of _Rect0 and _Rect1, deferred
 * through NextFrameAction, and can stretch its height to match the move.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App.UI
{
    /// <summary>
    /// 親対象のアンカー調整用
    /// </summary>
    public class AnchorCenter : ActionBase
    {
        [SerializeField] RectTransform _Rect0 = default;
        [SerializeField] RectTransform _Rect1 = default;
        [SerializeField] bool _IsChangeSize = false;
        
        private void Start()
        {
            NextFrameAction(() =>
                            {
                                var rect = gameObject.GetRectTransform();
                                var pos  = rect.anchoredPosition;

                                rect.position = (_Rect0.position + _Rect1.position) * 0.5f;
               
                                if( _IsChangeSize )
                                {
                                    var size = rect.sizeDelta;
                                    // Height grows by twice the downward shift of the anchored
                                    // position: moving from y 100 to y 70 adds 60, and moving up
                                    // shrinks it.
                                    size.y += (pos.y - rect.anchoredPosition.y) * 2f;
                                    rect.sizeDelta = size;
                                }
                            }
            );
        }
    }
}
