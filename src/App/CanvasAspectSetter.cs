/*
 * On iPhone X, sets the canvas scaler to match screen width only, then removes this component,
 * because the change is made once at Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.App
{
    public class CanvasAspectSetter : MonoBehaviour
    {
        // Use this for initialization
        void Awake()
        {
            // iPhoneXはマッチ比率を変える
            if (UnityGame.Ad.AdUtility.IsIphoneX()) {
                var scaler = GetComponent<CanvasScaler>();
                scaler.matchWidthOrHeight = 0f;
            }
            
            Destroy(this);
        }
    }
}
