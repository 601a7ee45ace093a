namespace UnityGame.Utility
{
    /// <summary>
    /// 値の難読化
    /// XOR with a key drawn for each instance, so a value in memory is not its plain number;
    /// Mask(Mask(v)) gives v back.
    /// </summary>
    public class Protector
    {
        private readonly int _Key = System.Random.Shared.Next(1, int.MaxValue);

        public int Mask(int value)
        {
            return value ^ _Key;
        }
    }
}
