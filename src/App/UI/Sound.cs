/*
 * Toggles the saved sound setting from a button and keeps the button's sprite in step with it. The
 * setting is applied once at start and again after each click.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.App.UI
{
    public class Sound : MonoBehaviour
    {
        [SerializeField] private Image _Image = default;
        [SerializeField] private Sprite _SpriteOn = default;
        [SerializeField] private Sprite _SpriteOff = default;

        private void Start()
        {
            SoundManager sound = SoundManager.Instance;
            SaveManager save = SaveManager.Instance;

            // Does nothing unless both managers exist. It passes the negation of IsSound to
            // SetSoundSetting and shows the off sprite when IsSound is false.
            Action setSprite = () =>
            {
                if (sound != null && save != null)
                {
                    sound.SetSoundSetting(!save.Config.IsSound);
                    _Image.sprite = !save.Config.IsSound ? _SpriteOff : _SpriteOn;
                }
            };

            Button button = GetComponent<Button>();
            button.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(0.3f)).Subscribe(_ =>
            {
                // The flipped flag is saved before setSprite reads it, so the applied setting and
                // the sprite match the stored value.
                save.Config.IsSound = !save.Config.IsSound;
                save.Save();
                setSprite();
                SoundManager.Instance?.PlaySe(SoundManager.Se.Decide);
            });

            setSprite();
        }
    }
}
