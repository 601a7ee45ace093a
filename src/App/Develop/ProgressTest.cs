/*
 * Moves the game flow along without player input. Whenever the status becomes Top it goes straight
 * on to setup. Three seconds after each switch to Play it writes a random score and fixed money
 * totals into the GameController.
 */
#pragma warning disable 0649
using System;
using UniRx;
using UnityGame.Core;
using UnityGame.Utility;
using UnityEngine;

namespace UnityGame.App.Develop
{
    /// <summary>
    /// ゲームプログレスのテスト
    /// </summary>
    public class ProgressTest : ActionBase
    {
        private void Start()
        {
            var game = Singleton<GameController>.Instance;
            UniRx.IObservable<GameStatus> streamStatus = game.StreamStatus;

            streamStatus.Where(s => s == GameStatus.Top).Subscribe(_ =>
            {
                game.ToSetup();
            });

            streamStatus.Where(s => s == GameStatus.Play).Delay(TimeSpan.FromSeconds(3f)).Subscribe(_ =>
            {
                game.Score = UnityEngine.Random.Range(1, 50);
                game.TotalMoney = 200;
                game.Money = 100;
            });
        }
    }
}
