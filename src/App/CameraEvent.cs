/*
 * Moves and zooms the orthographic camera to a preset for each game status, using LeanTween, so a
 * new status cancels any camera tween in progress. The title screen and the first play also fade
 * the screen in through FadeManager. A local flag remembers a continue, so the Play status that
 * follows keeps the continue framing instead of resetting to the play preset; GameOver clears that
 * flag.
 */
using UnityEngine;
using UniRx;
using UnityEngine.Events;
using UnityGame.Core;

namespace UnityGame.App
{
    public class CameraEvent : MonoBehaviour {
        [SerializeField] DataGame _DataGame;
        /// <summary>
        /// Id of the current zoom tween, which stays -1 until the first SetCamera.
        /// </summary>
        int _LeanTweenUniqueId = -1;
        
        [SerializeField] CameraData _CameraTop;
        [SerializeField] CameraData _CameraPlay;
        [SerializeField] CameraData _CameraGameOver;
        [SerializeField] CameraData _CameraContinue;
        [SerializeField] CameraData _CameraRetry;

        /// <summary>
        /// One camera preset: when IsKeepPos is set, only Size is tweened, and Sec and Delay apply
        /// to both the move and the zoom.
        /// </summary>
        [System.Serializable]
        class CameraData
        {
            public bool    IsKeepPos; // 位置を維持する
            public Vector2 Pos = Vector2.zero;
            public float   Size = 9.6f;
            public float   Sec;
            public float   Delay;
        }

        // Use this for initialization
        void Start()
        {
            var streamStatus = GameController.Instance.StreamStatus;
            bool isContinue = false;
            
            streamStatus
                // タイトル
                .Where(s => s == GameStatus.Init || s == GameStatus.Top)
                .Subscribe(_ => {
                    // カメラの位置をトップ用に変更
                    SetCamera(_CameraTop);
                    FadeIn();
                });
            
            streamStatus
                // ゲームシーン
                .Where(s => s == GameStatus.Play)
                .Where(_ => !isContinue)
                .Subscribe(_ => {
                    // カメラの位置をプレイ用に変更
                    SetCamera(_CameraPlay);
                    FadeIn();
                });
            
            streamStatus
                // ゲームオーバー
                .Where(s => s == GameStatus.GameOver)
                .Subscribe(_ => {
                    // The delay is taken from game data each time and overwrites the preset's
                    // serialized value.
                    _CameraGameOver.Delay = _DataGame.GameOverCameraDelay;
                    SetCamera(_CameraGameOver);
                    isContinue = false;
                });
            
            streamStatus
                // コンティニュー
                .Where(s => s == GameStatus.Continue)
                .Subscribe(_ => {
                    // カメラの位置をゲームコンティニュー用に変更
                    SetCamera(_CameraContinue);
                    isContinue = true;
                });
            
            streamStatus
                // リトライ
                .Where(s => s == GameStatus.Cleanup)
                .Subscribe(_ => {
                    // カメラの位置をリトライ用に変更
                    SetCamera(_CameraRetry);
                });
        }
        
        void SetCamera(CameraData data)
        {
            var camera = GetComponent<Camera>();
            
            // Move tweens are tied to this object and the zoom tween is tracked by id, so both
            // must be cancelled before a new preset starts.
            LeanTween.cancel(gameObject);
            LeanTween.cancel(_LeanTweenUniqueId);
            
            if (!data.IsKeepPos) {
                LeanTween.move(gameObject, data.Pos, data.Sec).setDelay(data.Delay).setEaseOutCirc();
            }
            
            // The tween starts from the current size, so an interrupted zoom continues smoothly
            // toward the new target.
            var descr = LeanTween.value(camera.orthographicSize, data.Size, data.Sec)
            .setOnUpdate((float v) => {
                camera.orthographicSize = v;
            }).setDelay(data.Delay).setEaseOutCirc();
            _LeanTweenUniqueId = descr.uniqueId;
        }
        
        void FadeIn()
        {
            // FadeManager clears IsTransition when a black-out starts and sets it again when a
            // fade-in finishes, so a fade-in is requested only after a black-out.
            if (!Singleton<FadeManager>.Instance.IsTransition)
            {
                Singleton<FadeManager>.Instance.BlackIn(0.5f, null);
            }
        }
        // Update is called once per frame
        void Update() {
        }
    }
}
