/*
 * Lets a Unity EventSystem handler receive an event carrying an object value.
 */
using UnityEngine.EventSystems;

namespace UnityGame.Core
{
    /// <summary>
    /// イベント受け取り(値付き)
    /// </summary>
    public interface IRecieveEventObject : IEventSystemHandler
    {
        void OnReceive(object obj);
    }
}
