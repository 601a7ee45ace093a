/*
 * Holds three ground components. Ground is a pooled tile fixed at y -3.8 that returns to the pool
 * when it is 10 units behind the player. GroundCollision follows the player's x during play.
 * GroundLight is a pooled light with a looping fade that returns when it is 60 units behind, stops
 * watching on GameOver and resumes on Continue. Cleanup returns every active tile and light.
 */
using UnityEngine;
using UnityGame.Core;
using UnityGame.Utility;
using UniRx;

namespace UnityGame.App
{
    /// <summary>
    /// 地面
    /// </summary>
    public class Ground : PoolUnit
    {
        private const float DefaultPosY = -3.8f;  // 初期のY座標
        /// <summary>
        /// A tile at 100 is removed once the player passes 110, since 100 - 111 = -11 &lt; -10.
        /// </summary>
        private const float RemoveDistance = -10f;  // プレイヤーから　削除距離（モノが通り過ぎたら　座標原点に戻す）

        private System.IDisposable _StreamPosition;  // プレイヤーの座標位置。解除用

        /// <summary>
        /// 起動時
        /// </summary>
        private void Start()
        {
            // GameOverした際
            var stream = Singleton<GameController>.Instance.StreamStatus;
            // Only tiles currently out of the pool react, and each is returned to it.
            stream
            .Where(s => s == GameStatus.Cleanup)
            .Where(s => gameObject.activeSelf)
            .Subscribe(_ => Invalidation());
        }

        /// <summary>
        /// 起動時
        /// </summary>
        protected override void Activated()
        {
            base.Activated();
            // A new watch opens on each activation. Invalidated disposes it when the tile goes
            // back.
            _StreamPosition =
                GameObject.FindGameObjectWithTag("Player")?
                .GetComponentInChildren<IObservablePosition>()
                .OnPosition()
                .Where(pos => (transform.position.x - pos.x) < RemoveDistance)
                .Subscribe(pos => Invalidation());

            // The tile's height is fixed, and only x comes from the pool placement.
            transform.SetPositionY(DefaultPosY);
        }

        /// <summary>
        /// 起動後
        /// </summary>
        protected override void Invalidated()
        {
            base.Invalidated();
            _StreamPosition?.Dispose();
        }
    }

    /// <summary>
    /// 背景地面当たり判定
    /// </summary>
    public class GroundCollision : MonoBehaviour
    {
        /// <summary>
        /// 起動時
        /// </summary>
        private void Start()
        {
            var stream = Singleton<GameController>.Instance.StreamStatus;
            System.IDisposable dispose = null;

            stream
            .Where(s => s == GameStatus.Play)
            .Subscribe(_ =>
            {
                // The collider snaps to x 0 when play starts, then follows the player's x on every
                // position event.
                transform.SetPositionX(0f);
                dispose =
                    GameObject.FindGameObjectWithTag("Player")?
                        .GetComponentInChildren<IObservablePosition>()
                        .OnPosition()
                        .Subscribe(pos => transform.SetPositionX(pos.x));
            });
            // The collider stays where it stopped until the next Play resets it.
            stream
            .Where(s => s == GameStatus.GameOver)
            .Subscribe(_ => { dispose?.Dispose(); dispose = null; });
        }
    }

    /// <summary>
    /// 地面ライト
    /// </summary>
    public class GroundLight : PoolUnit
    {
        /// <summary>
        /// This removal distance matches the 60-unit lookahead the generators use, so a light lives
        /// from about 60 ahead to 60 behind the player.
        /// </summary>
        private const float RemoveDistance = -60f;  // プレイヤーから　削除距離

        [SerializeField]
        private GameObject _Animation;  // アニメーションのオブジェクト
        [SerializeField]
        private float _AnimSec;  // アニメーション時間
        private System.IDisposable _StreamPosition;  // プレイヤーの座標位置

        /// <summary>
        /// 起動時
        /// </summary>
        private void Start()
        {
            // GameOverした際
            var stream = Singleton<GameController>.Instance.StreamStatus;
            stream
            .Where(s => s == GameStatus.Cleanup)
            .Where(s => gameObject.activeSelf)
            .Subscribe(_ => Invalidation());
            // After GameOver the light stays visible, but it no longer removes itself.
            stream
            .Where(s => gameObject.activeSelf)
            .Where(s => s == GameStatus.GameOver)
            .Subscribe(_ => DisposeStreamPosition());
            // Continue re-opens the watch through SetStreamPosition, which disposes any old one
            // first.
            stream
            .Where(s => gameObject.activeSelf)
            .Where(s => s == GameStatus.Continue)
            .Subscribe(_ => SetStreamPosition());
        }

        /// <summary>
        /// プレイヤーの座標位置　セット
        /// </summary>
        private void SetStreamPosition()
        {
            DisposeStreamPosition();
            _StreamPosition =
                GameObject.FindGameObjectWithTag("Player")?
                .GetComponentInChildren<IObservablePosition>()
                .OnPosition()
                .Where(pos => (transform.position.x - pos.x) < RemoveDistance)
                .Subscribe(pos => Invalidation());
        }

        /// <summary>
        /// プレイヤーの座標位置　破棄
        /// </summary>
        private void DisposeStreamPosition()
        {
            _StreamPosition?.Dispose();
            _StreamPosition = null;
        }

        /// <summary>
        /// 起動時
        /// </summary>
        protected override void Activated()
        {
            base.Activated();
            // After the watch starts, alpha jumps to 1 and then ping-pongs between 1 and 0 over
            // _AnimSec with an ease-in curve until cancelled.
            SetStreamPosition();
            // 一旦非表示
            LeanTween.alpha(_Animation, 1f, 0f);
            // フェードイン
            LeanTween.alpha(_Animation, 0f, _AnimSec).setEaseInQuint().setLoopPingPong();
        }

        /// <summary>
        /// 起動後
        /// </summary>
        protected override void Invalidated()
        {
            base.Invalidated();
            // Cancelling the tween stops the looping fade so the pooled object is idle.
            DisposeStreamPosition();

            // 表示アニメーションキャンセル
            LeanTween.cancel(_Animation);
        }
    }
}
