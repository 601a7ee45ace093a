/*
 * Lets a Unity EventSystem handler receive an event carrying no value.
 */
using UnityEngine.EventSystems;

namespace UnityGame.Core
{
    /// <summary>
    /// イベント受け取り
    /// </summary>
    public interface IReceiveEvent : IEventSystemHandler
    {
        void OnReceive();
    }
}
