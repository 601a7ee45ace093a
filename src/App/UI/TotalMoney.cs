/*
 * Keeps this object's text showing the controller's total money plus the money unit, read from
 * game.TotalMoney on every StreamTotalMoney emission.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App.UI
{
    public class TotalMoney : MonoBehaviour
    {
        private void Start()
        {
            var game = Singleton<GameController>.Instance;
            var text = gameObject.GetText();

            game.StreamTotalMoney.Select(_ => game.TotalMoney).Subscribe(v =>
            {
                text.text = $"{v}{TextData.MoneyUnit}";
            });
        }
    }
}
