/*
 * Spawns stage objects ahead of the player as it moves right, driven by the player's position
 * stream. GeneratorBase builds a pool in Start, calls OnInit once, then follows the game status
 * stream. Init, Setup and Continue call OnSetup, which drops the old position subscription so the
 * subclass can open a new one. GameOver stops spawning, and Cleanup lets subclasses reset their
 * spawn cursor. _PrevX is that cursor: each subclass reads and advances it to space buildings,
 * electric gimmicks, ground lights and money, while Ground stretches a sprite instead.
 */
using System.Linq;
using UnityGame.Core;
using UnityGame.Utility;
using UnityEngine;
using UniRx;

namespace UnityGame.App.Generator
{
    /// <summary>
    /// ビル
    /// </summary>
    public class Building : GeneratorBase
    {
        /// <summary>
        /// 起動時
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();
            // The cursor starts one spacing early, so the first building's base x is exactly
            // BuildingStartDistance. With a start of 50 and a spacing of 20, _PrevX is 30 and the
            // first base is 50, before the random offset.
            _PrevX = _Data.BuildingStartDistance - _Data.BuildingDistance;
        }

        /// <summary>
        /// 初期化時
        /// </summary>
        protected override void OnSetup()
        {
            base.OnSetup();
            _Disposable =
                GetStreamPosition()
                .Where(pos => (_PrevX + _Data.BuildingDistance) < (pos.x + AheadGenerate + 10))
                .Subscribe(pos =>
                {
                    // With no loop here, a position event yields at most one building; if the
                    // player moves far in one step, the rest follow on later events. The lookahead
                    // is 10 units larger than AheadGenerate.
                    var go = GetPool();
                    // Each axis gets an offset within twice its range. With BuildingOffsetRange
                    // (3, 1), x shifts by -6 to 6 and y by -2 to 2.
                    var rand =
                        new Vector3(Random.Range(-_Data.BuildingOffsetRange.x, _Data.BuildingOffsetRange.x) * 2,
                                    Random.Range(-_Data.BuildingOffsetRange.y, _Data.BuildingOffsetRange.y) * 2);
                    // This overrides the x that GetPool set from _PrevX. Height comes only from
                    // the random y offset, and z is 0.
                    go.transform.position =
                        new Vector3(_PrevX + _Data.BuildingDistance, 0f, 0f) +
                        rand;
                    // The next base is the real x plus range.x plus the spacing, so the gap is at
                    // least distance minus range.x. With a spacing of 20 and range.x of 3,
                    // buildings are at least 17 apart.
                    _PrevX = go.transform.position.x + _Data.BuildingOffsetRange.x;
                });
        }

        /// <summary>
        /// お片付け
        /// </summary>
        protected override void OnCleanup()
        {
            base.OnCleanup();
            // This repeats the OnInit value so the next run spawns from the same start.
            _PrevX = _Data.BuildingStartDistance - _Data.BuildingDistance;
        }
    }

    /// <summary>
    /// ギミック：あぶないよ
    /// </summary>
    public class Electric : GeneratorBase
    {
        /// <summary>
        /// 起動時
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();
            _PrevX = _Data.GimkElecStartDistance;
        }

        /// <summary>
        /// 初期化時
        /// </summary>
        protected override void OnSetup()
        {
            base.OnSetup();
            // The int overload excludes its upper bound, so the carried chance starts between 1
            // and 99 and is re-rolled on every setup or continue.
            var prob = Random.Range(1, 100);
            _Disposable =
                GetStreamPosition()
                .Select(pos => pos.x + AheadGenerate)
                .Where(x => (x - _PrevX) >= _Data.GimkElecDistance)
                .Subscribe(x =>
                {
                    // This catches up one slot at a time, and the cursor advances whether or not a
                    // gimmick spawns. With prob 40 and GimkElecProbability 30, the slots give 70,
                    // then 100: a spawn, and prob resets to 0.
                    while ((x - _PrevX) >= _Data.GimkElecDistance)
                    {
                        _PrevX += _Data.GimkElecDistance;
                        prob += (int)_Data.GimkElecProbability;
                        if (prob >= 100)
                        {
                            prob = 0;
                            var go = GetPool();
                            go.transform.SetPositionX(_PrevX);
                        }
                    }
                });
        }

        /// <summary>
        /// お片付け
        /// </summary>
        protected override void OnCleanup()
        {
            base.OnCleanup();
            // Resetting to the start distance lets the next run place gimmicks as the first one
            // did.
            _PrevX = _Data.GimkElecStartDistance;
        }
    }

    /// <summary>
    /// ジェネレーターベース
    /// </summary>
    public class GeneratorBase : MonoBehaviour
    {
        /// <summary>
        /// どれだけ先に生成するか
        /// </summary>
        protected const float AheadGenerate = 60f;

        /// <summary>
        /// This is the shared parameter asset that subclasses read for start distances, spacings
        /// and probabilities.
        /// </summary>
        [SerializeField]
        protected DataStage _Data;  // パラメーター
        [SerializeField]
        private GameObject _Prefab;  // プレハブ
        /// <summary>
        /// This is the object count handed to the Pooler in Start.
        /// </summary>
        [SerializeField]
        private int _Num;  // 作るプールの数

        /// <summary>
        /// It holds only the current position subscription. OnSetup replaces it, and OnGameOver
        /// disposes it and clears it.
        /// </summary>
        protected System.IDisposable _Disposable;  // 購読しているもの全てを解除できるように
        /// <summary>
        /// This spawn cursor on the x axis is set by OnInit and OnCleanup and advanced by each
        /// subclass's OnSetup subscription.
        /// </summary>
        protected float _PrevX;  // 一つ前に生成したX座標　
        protected Pooler _Pooler;  // 使いまわすプール

        /// <summary>
        /// 起動時
        /// </summary>
        private void Start()
        {
            // The pool is built before OnInit and before the status subscriptions, so GetPool
            // works by the time any OnSetup spawns.
            _Pooler = new Pooler(_Prefab, transform, _Num);  // 使いまわすプール

            OnInit();
            
            // フェーズごとの処理
            var stream = Singleton<GameController>.Instance.StreamStatus;
            // Init, Setup and Continue all re-run OnSetup. The base disposes the old subscription
            // first, so each generator keeps at most one live position subscription.
            stream
            .Where(s => s == GameStatus.Init || s == GameStatus.Setup || s == GameStatus.Continue)
            .Subscribe(_ => OnSetup());
            // GameOver stops spawning but leaves _PrevX as it is, so Continue resumes from the
            // same cursor. Only Cleanup resets it.
            stream
            .Where(s => s == GameStatus.GameOver)
            .Subscribe(_ => OnGameOver());
            stream
            .Where(s => s == GameStatus.Cleanup)
            .Subscribe(_ => OnCleanup());
        }

        /// <summary>
        /// プールから取りだす
        /// </summary>
        /// <returns></returns>
        protected GameObject GetPool()
        {
            var go = _Pooler.Get();
            go.transform.SetPositionX(_PrevX);  // Activation checks the new place, not the one it was left at.
            // The unit receives a callback that frees this object back to _Pooler, so the unit
            // itself decides when it returns.
            go.GetComponent<IPooler>().Activation(() => _Pooler.Free(go));
            return go;
        }

        /// <summary>
        /// ストリームでプレイヤーの位置を取ってくる
        /// </summary>
        /// <returns></returns>
        protected IObservable<Vector2> GetStreamPosition()
            => GameObject.FindGameObjectWithTag("Player")?.GetComponentInChildren<IObservablePosition>().OnPosition();

        /// <summary>
        /// 起動時
        /// </summary>
        protected virtual void OnInit() { }

        /// <summary>
        /// 初期化時
        /// </summary>
        protected virtual void OnSetup()
        {
            // The subscription is not nulled here because every subclass calls this first and then
            // assigns a new one.
            _Disposable?.Dispose();
        }

        /// <summary>
        /// ゲームオーバー時
        /// </summary>
        protected virtual void OnGameOver()
        {
            _Disposable?.Dispose();
            // Clearing the field makes a second dispose through ?. do nothing.
            _Disposable = null;
        }

        /// <summary>
        /// お片付け
        /// </summary>
        protected virtual void OnCleanup() { }
    }

    /// <summary>
    /// 地面
    /// </summary>
    public class Ground : GeneratorBase
    {
        private SpriteRenderer _Ground;  // 背景地面

        /// <summary>
        /// 起動時
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();
            // This renderer's size is rewritten on every position event, not pooled objects.
            _Ground = GetComponent<SpriteRenderer>();
        }

        /// <summary>
        /// 初期化時
        /// </summary>
        protected override void OnSetup()
        {
            base.OnSetup();
            // The width tracks the player plus the lookahead, with a height of 1. A player at x 40
            // gives a width of 100. _PrevX and the pool are not used.
            _Disposable =
                GetStreamPosition()
                .Subscribe(pos => _Ground.size = new Vector2(pos.x + AheadGenerate, 1));
        }
    }

    /// <summary>
    /// 地面ライト
    /// </summary>
    public class GroundLight : GeneratorBase
    {
        /// <summary>
        /// 起動時
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();
            _PrevX = _Data.GLightStartDistance;
        }

        /// <summary>
        /// 初期化時
        /// </summary>
        protected override void OnSetup()
        {
            base.OnSetup();
            _Disposable =
                GetStreamPosition()
                .Where(pos => (_PrevX + _Data.GLightDistance) < (pos.x + AheadGenerate))
                .Subscribe(pos =>
                {
                    // Lights go at _PrevX before it advances. With a start of 0, spacing of 10 and
                    // the player at 5, the limit is 65, so lights land at 0, 10 … 50 and the loop
                    // stops when _PrevX is 60, since 70 is not below 65.
                    while ((_PrevX + _Data.GLightDistance) < (pos.x + AheadGenerate))
                    {
                        var go = GetPool();
                        go.transform.SetPositionX(_PrevX);
                        _PrevX += _Data.GLightDistance;
                    }
                });
        }

        /// <summary>
        /// お片付け
        /// </summary>
        protected override void OnCleanup()
        {
            base.OnCleanup();
            // The cursor returns to the start distance for the next run.
            _PrevX = _Data.GLightStartDistance;
        }
    }

    /// <summary>
    /// マネー
    /// </summary>
    public class Money : GeneratorBase
    {
        /// <summary>
        /// 起動時
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();
            _PrevX = _Data.MoneyStartDistance;
        }

        /// <summary>
        /// 初期化時
        /// </summary>
        protected override void OnSetup()
        {
            base.OnSetup();
            _Disposable =
                GetStreamPosition()
                .Select(pos => pos.x + AheadGenerate)
                .Where(x => (x - _PrevX) >= _Data.MoneyDistance)
                .Subscribe(x =>
                {
                    while ((x - _PrevX) >= _Data.MoneyDistance)
                    {
                        var go = GetPool();
                        // The x is random within the current slot, between _PrevX and _PrevX plus
                        // MoneyDistance, before the cursor moves to the next slot.
                        go.transform.SetPositionX(Random.Range(_PrevX, _PrevX + _Data.MoneyDistance));
                        _PrevX += _Data.MoneyDistance;

                        // This is a weighted pick. With weights 50, 30 and 20 the sum is 100. A
                        // roll of 65 fails 65 < 50, becomes 15, then passes 15 < 30, so k is 1.
                        var sum = _Data.DropMoney.Sum(d => d.Probability);
                        var rand = Random.Range(0, sum);
                        // The first entry is the default if the walk ends without a match.
                        var k = 0;
                        for (var i = 0; i < _Data.DropMoney.Count; ++i)
                        {
                            if (rand < _Data.DropMoney[i].Probability)
                            {
                                k = i;
                                break;
                            }
                            rand -= _Data.DropMoney[i].Probability;
                        }

                        // The chosen entry is applied after GetPool has placed the unit and called
                        // Activation.
                        go.GetComponent<IMoney>().SetData(_Data.DropMoney[k]);
                    }
                });
        }

        /// <summary>
        /// お片付け
        /// </summary>
        protected override void OnCleanup()
        {
            base.OnCleanup();
            _PrevX = _Data.MoneyStartDistance;
        }
    }
}
