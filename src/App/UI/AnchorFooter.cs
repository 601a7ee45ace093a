/*
 * Sets this RectTransform's anchored Y from OffsetY scaled by density and a resolution ratio; when
 * Ad.AdUtility.IsIphone4 is true the position is left as it is.
 */
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App.UI
{
    public class AnchorFooter : MonoBehaviour
    {
        [SerializeField]
        private float OffsetY = 250f;

        private void Start()
        {
            if( Ad.AdUtility.IsIphone4() == false )
            {
                // オフセット位置
                float offset = Ad.AdUtility.GetDensity() * OffsetY;
    
                // pixel * (1920 / 解像度)
                float y = 1920f / Utility.Resolution.DefaultHeight * offset;
    
                if( Ad.AdUtility.IsIphoneX() )
                {
                    // On IsIphoneX the width ratio replaces the height ratio and ScalingWidth(102)
                    // is added on top.
                    y = 1080f / Utility.Resolution.DefaultWidth * offset;
                    y += Ad.AdUtility.ScalingWidth(102);
                }
    
                RectTransform rt = gameObject.GetRectTransform();
                rt.SetAnchoredPositionY(y);
            }
        }
    }
}
