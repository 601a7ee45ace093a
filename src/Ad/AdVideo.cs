/*
 * Keeps one persistent rewarded-video ad component across scenes and exposes static ReqLoad, Show
 * and IsLoaded, which forward to it. A subclass supplies Setup, Load and Show for a specific SDK
 * and wires the SDK's events to the protected On* handlers. Those handlers update the loaded and
 * completed flags and pause or resume BGM through SoundManager. The callback passed to Show runs
 * from OnClose only after OnComplete has marked the view as completed, and every close then
 * requests the next ad.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityGame.App;

namespace UnityGame.Ad
{
    public abstract class AdVideo : MonoBehaviour {
        /// <summary>
        /// False until an instance exists; otherwise it reflects the last load, fail, complete or
        /// cancel event.
        /// </summary>
        public static bool IsLoaded
        {
            get { return _Instance == null ? false : _Instance._IsLoaded; }
        }
        
        static AdVideo _Instance = null;

        bool _IsSetup;
        bool _IsLoaded;
        bool _IsCompleted;
        UnityAction _Finished;
        
        void Awake()
        {
            // シーン切り替えしても生き残る
            if (_Instance == null) {
                _Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else {
                // A second copy removes only this component and leaves its GameObject in place.
                Destroy(this);
            }
        }
        
        void Start()
        {
            // The flag lives on the singleton, so SDK setup happens once even if another copy
            // reaches Start.
            if (!_Instance._IsSetup) {
                Setup();
                _Instance._IsSetup = true;
            }
        }
        
        void Update() {
        }
        
        protected abstract void Setup();
        protected abstract void Load();
        protected abstract void Show();
        
        // リクエスト読み込み
        public static void ReqLoad()
        {
            // Skips the request while an ad is already loaded.
            if (_Instance != null && !_Instance._IsLoaded) {
                _Instance?.Load();
            }
        }
        
        // 表示
        public static void Show(UnityAction cb)
        {
            if (_Instance == null) {
                return;
            }
            
            // Cleared even when nothing is loaded, so a stale completion cannot fire the callback;
            // with no ad loaded the callback is dropped and nothing is shown.
            _Instance._IsCompleted = false;
            
            // 読み込み完了
            if (_Instance._IsLoaded) {
                _Instance._Finished = cb;
                _Instance.Show();
            }
        }
        
        // 開始
        protected void OnStart(int spot)
        {
            // Paired with ResumeBgm in OnCancel and OnClose.
            SoundManager.Instance?.PauseBgm();
        }
        
        // 読み込み完了
        protected void OnLoad(int spot)
        {
            _IsLoaded = true;
        }
        
        // 読み込み失敗
        protected void OnFailToLoad(int spot)
        {
            _IsLoaded = false;
        }
        
        // 視聴完了
        protected void OnComplete(int spot)
        {
            _IsLoaded = false;
            _IsCompleted = true;
        }
        
        // キャンセル
        protected void OnCancel(int spot)
        {
            _IsLoaded = false;
            SoundManager.Instance?.ResumeBgm();
        }

        // クローズ
        protected void OnClose(int spot)
        {
            // A cancelled or unfinished view leaves _IsCompleted false, so the callback does not
            // run; once it runs it is cleared, so it fires at most once per Show.
            if (_IsCompleted && _Finished != null) {
                _Finished();
                _Finished = null;
                _IsCompleted = false;
            }

            // The next ad is requested after every close, whether or not the reward was earned.
            Load();
            SoundManager.Instance?.ResumeBgm();
        }
    }
}
