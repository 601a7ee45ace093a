namespace UnityGame.App
{
    /// <summary>
    /// エフェクト種類
    /// </summary>
    public enum EffectType
    {
        SampleParticle = 0,
        /// <summary>
        /// Max equals the number of effects above it; keep it last.
        /// </summary>
        Max = 1,
    }
}
