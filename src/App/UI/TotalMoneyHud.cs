/*
 * Shows the total money on the HUD. During play each change is animated; otherwise the text is set
 * at once. isPlaying turns on with the Play status and off with GameOver.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App.UI
{
    public class TotalMoneyHud : MonoBehaviour
    {
        private void Start()
        {
            var game = Singleton<GameController>.Instance;
            var text = gameObject.GetText();
            var rect = gameObject.GetRectTransform();

            var isPlaying = false;
            game.StreamTotalMoney.Select(_ => game.TotalMoney).Subscribe(v =>
            {
                if (isPlaying)
                {
                    // Any running tween is cancelled first, so quick successive changes drop the
                    // earlier callbacks and only the latest value is shown.
                    LeanTween.cancel(rect);
                    // After 0.5 seconds the scale jumps to 1.3 with a zero-length tween, then the
                    // text updates. The scale then eases back to 1 over 0.3 seconds after a 0.1
                    // second delay.
                    LeanTween.scale(rect, Vector3.one * 1.3f, 0f).setDelay(0.5f).setOnComplete(() =>
                    {
                        text.text = $"{v}{TextData.MoneyUnit}";
                        LeanTween.scale(rect, Vector3.one, 0.3f).setDelay(0.1f);
                    });
                }
                else
                {
                    text.text = $"{v}{TextData.MoneyUnit}";
                }
            });

            game.StreamStatus.Where(s => s == GameStatus.Play).Subscribe(_ =>
            {
                isPlaying = true;
            });
            game.StreamStatus.Where(s => s == GameStatus.GameOver).Subscribe(_ =>
            {
                isPlaying = false;
            });
        }
    }
}
