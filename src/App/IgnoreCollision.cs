/*
 * Makes the physics engine skip contacts between two chosen colliders, once, when the component
 * starts.
 */
using UnityEngine;
using UnityGame.Utility;
using UniRx;

namespace UnityGame.App
{
    /// <summary>
    /// 当たり判定無視
    /// </summary>
    public class IgnoreCollision : MonoBehaviour
    {
        [SerializeField]
        private Collider2D _Collider0;  // 無視するコライダー0
        [SerializeField]
        private Collider2D _Collider1;  // 無視するコライダー1

        /// <summary>
        /// 起動時
        /// </summary>
        private void Start()
        {
            // This runs once in Start, so the two colliders stop colliding from then on.
            Physics2D.IgnoreCollision(_Collider0, _Collider1);
        }
    }
}
