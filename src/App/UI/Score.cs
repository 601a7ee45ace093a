/*
 * Keeps this object's text showing the controller's score plus the score unit, read from
 * game.Score on every StreamScore emission.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App.UI
{
    public class Score : MonoBehaviour
    {
        private void Start()
        {
            var game = Singleton<GameController>.Instance;
            var text = gameObject.GetText();

            game.StreamScore.Select(_ => game.Score).Subscribe(v =>
            {
                text.text = $"{v}{TextData.ScoreUnit}";
            });
        }
    }
}
