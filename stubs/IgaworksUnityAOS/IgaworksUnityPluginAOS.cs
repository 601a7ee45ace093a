// Stand-in for the IGAWorks Adbrix analytics plug-in: records and prints the calls.
using UnityEngine;

namespace IgaworksUnityAOS
{
    public class IgaworksUnityPluginAOS
    {
        public static void InitPlugin() => Player.Print("[Adbrix] init plugin");

        public class Common
        {
            public static void startApplication() => Player.Print("[Adbrix] start application");
            public static void startSession() => Player.Print("[Adbrix] start session");
        }
    }
}
