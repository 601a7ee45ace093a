/*
 * Shows a goal building when a game ends with a score at or above the stage's goal threshold and
 * places it a fixed distance ahead of the player; Setup and Continue hide it again.
 */
using UnityEngine;
using UnityEngine.Events;
using UniRx;
using UnityGame.Core;

namespace UnityGame.App
{
    public class BuildingGoal : MonoBehaviour
    {
        [SerializeField] DataStage _Data;
        
        // Use this for initialization
        void Start()
        {
            var sprite = gameObject.GetSpriteRenderer();
            var game = GameController.Instance;
            var streamStatus = game.StreamStatus;
            
            streamStatus
                .Where(s => s == GameStatus.Setup || s == GameStatus.Continue)
                .Subscribe(_ => {
                    // Setup時とContinue時は非表示
                    sprite.enabled = false;
                });
            
            streamStatus
                .Where(s => s == GameStatus.GameOver)
                .Where(_ => game.Score >= _Data.GoalBuildingScore)
                .Subscribe(_ => {
                    // スコアスコア到達の場合、ゴールを表示、プレイヤーを近づける
                    sprite.enabled = true;
                    
                    // The subscription is disposed as soon as Subscribe returns, so only a
                    // position emitted during that call places the goal, and it does not follow
                    // the player afterwards.
                    GameObject.FindGameObjectWithTag("Player")
                        ?.GetComponentInChildren<IObservablePosition>()
                        .OnPosition()
                        .Subscribe(pos => {
                            // Example: a player at x=120 with GoalBuildingAheadPos 15 puts the
                            // goal at x=135.
                            transform.SetPositionX(pos.x + _Data.GoalBuildingAheadPos);
                        })
                        .Dispose();
                });
        }
    }
}
