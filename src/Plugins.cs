/// <summary>
/// ネイティブ連携
/// The bridge to the phone's native side: notifications, screen figures, the store review page
/// and alerts. An alert's answer comes back by a message to the named object ("0" decide, "1"
/// cancel).
/// </summary>
public static class Plugins
{
    public static void PermitNotification()
    {
        Device.Phone.PermitNotification();
    }

    public static void SendLocalNotification(long unixMilliseconds, int id, string title, string body, int badge)
    {
        Device.Phone.Schedule(unixMilliseconds, id, title, body, badge);
    }

    public static void CancelLocalNotification(int id)
    {
        Device.Phone.Cancel(id);
    }

    public static float GetDensity()
    {
        return Device.Phone.Density;
    }

    public static float GetScreenScale()
    {
        return Device.Phone.ScreenScale;
    }

    public static void ShowReviewPage(string appId)
    {
        Device.Phone.ShowReviewPage(appId);
    }

    public static void ShowAlert(string title, string message, string cancel, string decide, string objectName, string methodName)
    {
        Device.Phone.ShowAlert(title, message, cancel, decide, objectName, methodName);
    }
}
