/*
 * Lets pooled objects be activated with a finished callback and invalidated.
 */
using UnityEngine.Events;

namespace UnityGame.Utility
{
    /// <summary>
    /// プール対象
    /// </summary>
    public interface IPooler
    {
        void Activation(UnityAction actFinished);

        void Invalidation();
    }
}
