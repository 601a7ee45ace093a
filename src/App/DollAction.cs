/*
 * Controls the doll's rigidbodies across the game's states and turns taps into alternating leg
 * actions. The bodies stay frozen until the first tap after Play begins; each tap then flips
 * between left and right and publishes the leg on a stream that child parts, such as the
 * centre-of-gravity component, read through IObservableAction. On game over the doll is frozen,
 * flashed, then dropped under gravity. Pause and resume remove and reinstall the tap handler.
 * GetDataDoll hands the serialized DataDoll asset to the children through IDeliveryDataDoll.
 */
#pragma warning disable 0649
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Utility;
using UnityGame.Core;
using Random = UnityEngine.Random;

namespace UnityGame.App
{
    /// <summary>
    /// 人形の動作
    /// </summary>
    public class DollAction : ActionBase, IObservableAction, IDeliveryDataDoll
    {
        [SerializeField] private DataDoll _Asset = default;

        private Subject<LegType> _StreamActLeg = new Subject<LegType>();
        private Subject<string> _StreamTriggerGimmick = new Subject<string>();

        private void Awake()
        {
            // Disabling simulation here, before any Start, keeps the doll from falling under
            // gravity while it waits for play.
            var rigides = GetComponentsInChildren<Rigidbody2D>().ToList();

            rigides?.ForEach(r =>
            {
                r.simulated = false;
            });
        }
        private void Start()
        {
            UniRx.IObservable<GameStatus> streamStatus = GameController.Instance.StreamStatus;

            LegType act = LegType.Left;
            List<Rigidbody2D> rigides = GetComponentsInChildren<Rigidbody2D>().ToList();
            List<Collider2D> colles = GetComponentsInChildren<Collider2D>().ToList();
            // isStart and act live in this closure, so reinstalling the handler after a pause
            // neither re-enables simulation nor resets the leg order.
            bool isStart = false;
            bool isPlaying = false;
            UnityAction setAct = () =>
            {
                _Update = () =>
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        // ゲーム開始で演算シミュレート
                        if (!isStart)
                        {
                            isStart = true;
                            rigides?.ForEach(r =>
                            {
                                r.simulated = true;
                            });
                        }

                        // Starting from Left, the first tap publishes Right, the second Left, and
                        // so on.
                        act = act == LegType.Left ? LegType.Right : LegType.Left;
                        _StreamActLeg.OnNext(act);
                    }
                };
            };

            streamStatus.Where(s => s == GameStatus.Play).Subscribe(_ =>
            {
                setAct();

                isPlaying = true;
            }).AddTo(gameObject);

            // ゲームオーバー
            streamStatus.Where(s => s == GameStatus.GameOver).Subscribe(_ =>
            {
                isPlaying = false;

                colles.ForEach(c =>
                {
                    c.enabled = false;
                });

                rigides.ForEach(r =>
                {
                    r.simulated = false;
                    // Zeroing the velocities and gravity leaves the parts hanging in place while
                    // the flash plays; the colliders are already off, so nothing pushes them.
                    r.velocity = Vector2.zero;
                    r.angularVelocity = 0f;
                    r.gravityScale = 0f;
                });

                // Black and white flash every 0.02 s; its id lets the delayed step stop it.
                var idTween = LeanTween.color(gameObject, Color.black, 0.02f).setLoopPingPong(100).uniqueId;

                DelayAction(_Asset.DeadEffectSec, () =>
                {
                    LeanTween.cancel(idTween);
                    LeanTween.color(gameObject, Color.white, 0f);
                    // After DeadEffectSec the parts simulate again with gravity 3 but with their
                    // colliders still off, so they fall through other colliders.
                    rigides.ForEach(r =>
                    {
                        r.simulated = true;
                        r.gravityScale = 3f;
                    });
                });
            }).AddTo(gameObject);

            rigides?.ForEach(r =>
            {
                r.simulated = false;
            });

            UniRx.IObservable<bool> streamPause = GameController.Instance.StreamPause;

            // isPlaying keeps pause toggles that come before Play or after game over from
            // installing or removing the tap handler.
            streamPause.Where(isPause => isPause && isPlaying).Subscribe(_ =>
            {
                SetNothing();
            }).AddTo(gameObject);

            streamPause.Where(isPause => !isPause && isPlaying).Subscribe(_ =>
            {
                setAct();
            }).AddTo(gameObject);
        }

        public UniRx.IObservable<LegType> OnActionLeg()
        {
            return _StreamActLeg;
        }

        public Subject<string> OnGimmick()
        {
            return _StreamTriggerGimmick;
        }

        public DataDoll GetDataDoll()
        {
            return _Asset;
        }
    }
}
