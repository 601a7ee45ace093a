/*
 * Small shared helpers: a no-op UnityAction, a DateTime to Unix milliseconds conversion and a
 * random index.
 */
using System;
using UnityEngine.Events;

namespace UnityGame.Utility
{
    /// <summary>
    /// 汎用処理
    /// </summary>
    public static class Utility
    {
        /// <summary>何もしない</summary>
        public static readonly UnityAction Nothing = () => { };

        /// <summary>
        /// Unix時間(ミリ秒)
        /// </summary>
        public static long UnixMilliseconds(DateTime time)
        {
            // DateTimeOffset(DateTime) treats a Utc kind as UTC, and a Local or Unspecified kind
            // as local time.
            return new DateTimeOffset(time).ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// 0 から max-1 の乱数
        /// </summary>
        public static int GetRandom(int max)
        {
            // The int overload excludes max, so GetRandom(3) gives 0, 1 or 2.
            return UnityEngine.Random.Range(0, max);
        }
    }
}
