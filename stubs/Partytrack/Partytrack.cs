// Stand-in for the Partytrack install-tracking SDK: records and prints the calls.
using UnityEngine;

public class Partytrack
{
    public static void start(int appId, string appKey) => Player.Print($"[Partytrack] start app {appId}");
}
