/*
 * Declares a contract for any type that can hand out a DataDoll.
 */
namespace UnityGame.App
{
    public interface IDeliveryDataDoll
    {
        DataDoll GetDataDoll();
    }
}
