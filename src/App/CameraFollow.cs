/*
 * Makes the camera follow the player horizontally, forward only. Each Setup or Continue snaps the
 * camera back to x=0 and replaces the position subscription. GameOver disposes that subscription,
 * so the camera stays where the run ended.
 */
using UnityEngine;
using UniRx;
using UnityGame.Core;

namespace UnityGame.App
{
    public class CameraFollow : MonoBehaviour
    {        
        // Use this for initialization
        void Start()
        {
            var game = GameController.Instance;
            var streamStatus = game.StreamStatus;
            
            // Shared by both handlers, so the latest subscription can be disposed before a new one
            // is made.
            System.IDisposable streamPosition = null;
            
            // ゲーム開始、コンティニュー
            streamStatus
                .Where(s => s == GameStatus.Setup || s == GameStatus.Continue)
                .Subscribe(_ => {
                    transform.SetPositionX(0f);
                    
                    // 移動コントロールを有効にする
                    streamPosition?.Dispose();
                    
                    streamPosition = GameObject.FindGameObjectWithTag("Player")
                        ?.GetComponentInChildren<IObservablePosition>()
                        ?.OnPosition()
                        .Where(pos => {
                            // 前方にいる場合のみ移動する
                            return pos.x > transform.position.x;
                        })
                        .Subscribe(pos => {
                            // Example: with the camera at 5, a player at 4 is ignored and a player
                            // at 6 moves the camera to 6, so backward player motion never pulls
                            // the camera back.
                            transform.SetPositionX(pos.x);
                        });
                });
            
            streamStatus
                .Where(s => s == GameStatus.GameOver)
                .Subscribe(_ => {
                    streamPosition?.Dispose();
                    streamPosition = null;
                });
        }
    }
}
