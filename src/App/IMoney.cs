/*
 * Declares a contract for objects that accept a DataStage.MoneyData value through SetData.
 */
namespace UnityGame.App
{
    public interface IMoney
    {
        void SetData(DataStage.MoneyData data);
    }
}
