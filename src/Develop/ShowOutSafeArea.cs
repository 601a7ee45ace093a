using UnityEngine;

namespace UnityGame.Develop
{
    /// <summary>
    /// UIはみ出し判別
    /// </summary>
    public class ShowOutSafeArea : MonoBehaviour
    {
    }
}
