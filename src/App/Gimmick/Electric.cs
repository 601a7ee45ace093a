/*
 * A pooled electric hazard that, once activated, turns on its physics body and watches the
 * player's position. It returns itself to the pool when it falls more than 10 units behind the
 * player or touches an object tagged "Doll". Status events only affect units that are currently
 * active: Cleanup returns them, GameOver stops the watch, and Continue restarts it.
 */
using UnityEngine;
using UniRx;
using System;
using UnityGame.Core;

namespace UnityGame.App.Gimmick
{
    /// <summary>
    /// ギミック：あぶないよ
    /// </summary>
    public class Electric : PoolUnit
    {
        private const float DefaultPosY = 0.4f;  // 初期のY座標
        /// <summary>
        /// The test is own x minus player x below -10. An object at 100 with the player at 111
        /// gives -11, so it is invalidated.
        /// </summary>
        private const float RemoveDistance = -10f;  // プレイヤーから　削除距離（モノが通り過ぎたら　座標原点に戻す）

        private Rigidbody2D _Rigid;  // 物理演算
        private IDisposable _StreamPosition;  // プレイヤーの座標位置

        /// <summary>
        /// 起動時
        /// </summary>
        private void Awake()
        {
            _Rigid = GetComponent<Rigidbody2D>();
        }

        /// <summary>
        /// 起動時
        /// </summary>
        private void Start()
        {
            // GameOverした際
            var stream = Singleton<GameController>.Instance.StreamStatus;
            // The activeSelf filter limits these reactions to units currently out of the pool.
            stream
            .Where(s => s == GameStatus.Cleanup)
            .Where(s => gameObject.activeSelf)
            .Subscribe(_ => Invalidation());
            stream
            .Where(s => gameObject.activeSelf)
            .Where(s => s == GameStatus.GameOver)
            .Subscribe(_ => DisposeStreamPosition());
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
            // Disposing first means a Continue that arrives while already watching never leaves
            // two subscriptions.
            DisposeStreamPosition();
            _StreamPosition =
                GameObject.FindGameObjectWithTag("Player")?
                .GetComponentInChildren<IObservablePosition>()
                .OnPosition()
                .Where(pos => (transform.position.x - pos.x) < RemoveDistance)
                .Subscribe(pos => Invalidation());

            // Height is reset on each activation and each continue.
            transform.SetPositionY(DefaultPosY);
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
            _Rigid.simulated = true;
            SetStreamPosition();
        }

        /// <summary>
        /// 起動後
        /// </summary>
        protected override void Invalidated()
        {
            base.Invalidated();
            // Turning off simulation means a unit back in the pool takes no part in physics.
            _Rigid.simulated = false;
            DisposeStreamPosition();

            // 回転をすべてリセット
            transform.rotation = Quaternion.identity;
        }

        /// <summary>
        /// 相手とぶつかった際
        /// </summary>
        /// <param name="collision"></param>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Doll"))
            {
                // Touching a "Doll" sends the unit back to the pool right away.
                Invalidation();
            }
        }
    }
}
