/*
 * Top screen without a background. It reopens with the top BGM and a banner ad whenever the game
 * status becomes Top, and opens Tutorial on decide.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Ad;
using UnityGame.App;
using UnityGame.Core;
using UnityGame.Core.UI;

namespace UnityGame.App.UI
{
    public class Top : UIBase
    {
        public override bool IsEnableBg => false;

        private void Start()
        {
            var stream = Singleton<GameController>.Instance.StreamStatus;
            stream.Where(s => s == GameStatus.Top).Subscribe(_ =>
            {
                OnOpen();
                SoundManager.Instance?.PlayBgm(SoundManager.Bgm.Top, 1f);
                AdBanner.Show();
            });
        }

        public override void OnDecide()
        {
            base.OnDecide();

            UIManager.Instance.Show("Tutorial");
        }

        /// <summary>
        /// Left empty, so opening the top screen plays no sound effect.
        /// </summary>
        protected override void PlaySeOpen()
        { }
    }
}
