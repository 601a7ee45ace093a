/*
 * Moves a pooled background building in parallax with the player and returns it to the pool once
 * it falls far enough behind. Activation subscribes to the player's position stream and
 * invalidation disposes that subscription. Game status events decide when scrolling stops or
 * resumes: Cleanup invalidates the unit, GameOver stops scrolling and Continue restarts it. The
 * fixed flag only skips these status subscriptions; activation still subscribes to position.
 */
using UnityEngine;
using UnityEngine.Events;
using UniRx;
using UnityGame.Core;

namespace UnityGame.App
{
    public class Building : PoolUnit
    {
        const float RemoveDistance = -70f;
        
        [SerializeField] bool _IsFixed; // 固定背景
        
        System.IDisposable _StreamRemove;
        System.IDisposable _StreamScroll;
        
        // Use this for initialization
        void Start()
        {
            if (!_IsFixed) {
                var streamStatus = GameController.Instance.StreamStatus;
                
                streamStatus
                    .Where(s => s == GameStatus.Cleanup)
                    .Where(s => gameObject.activeSelf)
                    .Subscribe(_ => {
                        Invalidation();
                    });
                
                streamStatus
                    .Where(s => gameObject.activeSelf)
                    .Where(s => s == GameStatus.GameOver)
                    .Subscribe(_ => {
                        // ゲームを終了する場合、背景のパーツが流れなくなる
                        // 移動していると終了状態から開始地点に戻るまで表示されなくなり不自然だから
                        DisposeStreamPosition();
                    });
                
                streamStatus
                    .Where(s => gameObject.activeSelf)
                    .Where(s => s == GameStatus.Continue)
                    .Subscribe(_ => {
                        // 移動処理をまた開始する
                        SetStreamPosition();
                    });
            }
        }
        
        void SetStreamPosition()
        {
            // Earlier subscriptions are disposed first, so a second call does not double the
            // scroll or the removal.
            DisposeStreamPosition();
            
            var streamPosition = GameObject.FindGameObjectWithTag("Player")
                ?.GetComponentInChildren<IObservablePosition>()
                .OnPosition();
            
            _StreamRemove = streamPosition
                .Where(pos => {
                    // Example: a building at x=10 with the player at x=85 gives -75, which is
                    // below -70, so the building is invalidated.
                    return transform.position.x - pos.x < RemoveDistance;
                })
                .Subscribe(pos => {
                    Invalidation();
                });
                                
            // prevX is captured by the lambda and starts empty each time new subscriptions are
            // built, so the first position after a restart only records a baseline.
            float? prevX = null;                                
            _StreamScroll = streamPosition
                .Subscribe(pos => {
                    if (prevX.HasValue) {
                        // 流れ量を調整
                        float adjustSpeedY = Mathf.InverseLerp(10f, -10f, transform.position.y) * 0.3f;
                        // The factor goes from 0 at y=10 to 0.3 at y=-10, so lower buildings drift
                        // faster; at y=0 it is 0.15, and a player step of +2 moves the building by
                        // -0.3.
                        transform.AddPositionX((pos.x - prevX.Value) * -(adjustSpeedY));
                    }
                    else {
                        prevX = pos.x;
                    }
                    prevX = pos.x;
                });
        }
        
        void DisposeStreamPosition()
        {
            if (_StreamRemove != null) {
                _StreamRemove.Dispose();
            }
            _StreamRemove = null;
            
            if (_StreamScroll != null) {
                _StreamScroll.Dispose();
            }
            _StreamScroll = null;
        }
        
        protected override void Activated()
        {
            base.Activated();
            
            SetStreamPosition();
        }
        
        protected override void Invalidated()
        {
            base.Invalidated();
            
            DisposeStreamPosition();
        }
    }
}
