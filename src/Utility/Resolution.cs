using UnityEngine;

namespace UnityGame.Utility
{
    /// <summary>
    /// 起動時の解像度
    /// The screen's pixels when the app starts, before anything changes them.
    /// </summary>
    public static class Resolution
    {
        public static int DefaultWidth { get; private set; }
        public static int DefaultHeight { get; private set; }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Initialize()
        {
            DefaultWidth = Screen.width;
            DefaultHeight = Screen.height;
        }
    }
}
