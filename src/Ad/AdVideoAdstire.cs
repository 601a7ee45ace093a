/*
 * Binds AdVideo to the Adstir video reward SDK through a single ad spot. Setup registers the media
 * user id, initializes the SDK with that spot and routes each SDK event to the matching base
 * handler, while Load and Show act on the same spot.
 */
namespace UnityGame.Ad
{
    public class AdVideoAdstire : AdVideo
    {
        const int Spot = 1; // 管理画面で作成した枠データのNO
        
        const string MediaUserId = "YOUR_MEDIA_USER_ID";
        
        // セットアップ
        protected override void Setup()
        {
            AdstirVideoReward.SetMediaUserID(MediaUserId);
            AdstirVideoReward.Init("YOUR_MEDIA_ID", new int[] { Spot });
            AdstirVideoReward.OnLoad = OnLoad;
            AdstirVideoReward.OnFailToLoad = OnFailToLoad;
            AdstirVideoReward.OnComplete = OnComplete;
            AdstirVideoReward.OnCancel = OnCancel;
            AdstirVideoReward.OnClose = OnClose;
            AdstirVideoReward.OnStart = OnStart;
        }

        // 読み込み
        protected override void Load()
        {
            // Reached from ReqLoad and from OnClose; success is reported back through the OnLoad
            // handler assigned in Setup.
            AdstirVideoReward.Load(Spot);
        }
        
        // 表示
        protected override void Show()
        {
            AdstirVideoReward.Show(Spot);
        }
    }
}
