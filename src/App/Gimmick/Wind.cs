/*
 * A single non-pooled wind gimmick that shows and hides its own collider and renderer. Its state
 * lives in locals captured by the lambdas in Start: prevX, prob, idSe and the position
 * subscription. While the wind is off, each time the player passes prevX the carried chance grows
 * and prevX moves ahead. Once the chance reaches 100, the wind turns on for a random time through
 * _Update, and clean turns it off. GameOver stops and cleans, and Cleanup resets prevX.
 */
using UnityEngine;
using UnityGame.Utility;
using UniRx;

namespace UnityGame.App.Gimmick
{
    /// <summary>
    /// ギミック：風
    /// </summary>
    public class Wind : ActionBase
    {
        [SerializeField]
        private DataStage _Data;  // パラメーター
        [SerializeField]
        private GameObject _Renderer;  // 当たり判定と画像

        /// <summary>
        /// 起動時
        /// </summary>
        private void Start()
        {
            Collider2D coll = GetComponent<Collider2D>();

            System.IDisposable disposable = null;  // 購読解除用
            var prevX = _Data.GimkWindStartDistance;  // 最後に生成した距離
            // The starting chance is rolled between 1 and 99 once, in Start. After that it is
            // reset to 0 only by clean.
            var prob = Random.Range(1, 100);  // 確率
            // A value of -1 means no sound effect is playing.
            var idSe = -1;

            // 初期化
            coll.enabled = false;

            // 操作を止める
            System.Action clean =
                () =>
                {
                    // Disabling the collider also reopens the !coll.enabled filter, so rolls
                    // resume.
                    coll.enabled = false;
                    prob = 0;
                    SetNothing();
                    // The renderer fades out over 0.3 seconds and is then deactivated.
                    LeanTween.alpha(_Renderer, 0f, 0.3f)
                    .setOnComplete(() => _Renderer.SetActive(false));

                    // SE停止
                    SoundManager.Instance.StopSe(SoundManager.Se.GimmickWind, idSe);
                    idSe = -1;
                };

            // フェーズごとの処理
            var stream = UnityGame.Core.Singleton<GameController>.Instance.StreamStatus;
            // 初期化
            stream
            .Where(s => s == GameStatus.Init || s == GameStatus.Setup || s == GameStatus.Continue)
            .Subscribe(_ =>
            {
                disposable?.Dispose();
                disposable =
                GameObject.FindGameObjectWithTag("Player")?
                .GetComponentInChildren<IObservablePosition>()
                .OnPosition()
                .Where(pos => !coll.enabled)
                .Where(pos => pos.x >= prevX)
                .Subscribe(pos =>
                {
                    // 確率を足す
                    prob += (int)_Data.GimkWindProbability;
                    // The next check point is measured from the player's current x, not from the
                    // old prevX.
                    prevX = pos.x + _Data.GimkWindDistance;

                    // 確定
                    if (prob >= 100)
                    {
                        coll.enabled = true;
                        // The wind lasts a random time between GimkWindTimeMin and
                        // GimkWindTimeMax.
                        var timer = Random.Range(_Data.GimkWindTimeMin, _Data.GimkWindTimeMax);

                        // 演出
                        _Renderer.SetActive(true);
                        // 徐々におしえるために
                        LeanTween.alpha(_Renderer, 1f, 0f);

                        // SE再生
                        idSe = SoundManager.Instance.PlaySe(SoundManager.Se.GimmickWind);

                        // Each call to _Update subtracts Time.deltaTime. When the timer reaches
                        // zero, clean runs.
                        _Update = () =>
                        {
                            timer -= Time.deltaTime;

                            if (timer <= 0)
                            {
                                clean();
                                // This is measured from the position where the wind started, so
                                // the next roll waits until the player passes that x plus
                                // GimkWindDistance.
                                prevX = pos.x + _Data.GimkWindDistance;
                            }
                        };
                    }
                });
            });
            // GameOverした際、停止する
            stream
            .Where(s => s == GameStatus.GameOver)
            .Subscribe(_ => { disposable?.Dispose(); disposable = null; clean(); });
            // お片付けの際、距離を戻す
            stream
            .Where(s => s == GameStatus.Cleanup)
            .Subscribe(_ => { prevX = _Data.GimkWindStartDistance; });
        }
    }
}
