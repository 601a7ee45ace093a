namespace UnityGame.App
{
    /// <summary>
    /// 足の種類
    /// </summary>
    public enum LegType
    {
        /// <summary>
        /// There are only two legs; Left is zero and is the default.
        /// </summary>
        Left = 0,
        Right = 1,
    }
}
