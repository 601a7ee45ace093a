/*
 * Shows a review prompt after results once the saved count of review checks reaches the configured
 * threshold, and otherwise passes straight on to the next result step. Start sets page 1, then
 * subscribes to the result stream. It also wires six throttled buttons to a three-page flow. Page
 * 1 offers buttons 0 to 2. Button 0 leads to page 2, which holds the store-review button 3.
 * Buttons 1 and 2 lead to page 3, which holds the form button 4 and the plain close button 5.
 * Every exit goes through OnClose, which advances the result flow through UIManager.OnNext.
 */
using LitJson;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Ad;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityGame.Utility;

namespace UnityGame.App.UI
{
    public class Review : UIBase
    {
        [SerializeField] private DataGame _DataGame = default;
        [SerializeField] private Text _TextTitle = default;
        [SerializeField] private Text _TextComment = default;
        [SerializeField] private List<Button> Buttons = default;

        private void Start()
        {
            // Fills the texts and button states before the first open, so the panel is already on
            // page 1 if shown.
            SetPage(1);
            var save = SaveManager.Instance.Config;
            var ui = UIManager.Instance;
            ui.StreamResult.Where(s => s == ResultStatus.Review).Subscribe(_ =>
            {
                var isReview = false;

                // Once IsReview is set this block is skipped for good, so every later Review
                // result goes straight to OnNext. For example, with a threshold of 3, the third
                // check opens the prompt.
                if (!save.IsReview)
                {
                    save.ReviewCount++;

                    if (save.ReviewCount >= _DataGame.ReviewCount)
                    {
                        // Setting the count to one past the threshold keeps it strictly above it;
                        // the flag set next stops any further counting.
                        save.ReviewCount = _DataGame.ReviewCount + 1;

                        save.IsReview = true;
                        SaveManager.Instance.Save();
                        isReview = true;
                    }
                }

                // Exactly one of opening the prompt or advancing the flow happens per Review
                // result; the prompt advances later, through OnClose.
                if (isReview)
                {
                    SetPage(1);
                    OnOpen();
                }
                else
                {
                    ui.OnNext();
                }
            });

            // ThrottleFirst ignores further clicks within 0.3 seconds of the first, so a double
            // tap cannot fire a page change twice.
            Buttons[0].OnClickAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(0.3f)).Subscribe(_ =>
            {
                SetPage(2);
            });
            Buttons[1].OnClickAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(0.3f)).Subscribe(_ =>
            {
                SetPage(3);
            });
            Buttons[2].OnClickAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(0.3f)).Subscribe(_ =>
            {
                SetPage(3);
            });
            Buttons[3].OnClickAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(0.3f)).Subscribe(_ =>
            {
                Plugins.ShowReviewPage("YOUR_IOS_APP_ID");
                OnClose();
            });
            Buttons[4].OnClickAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(0.3f)).Subscribe(_ =>
            {
                Application.OpenURL(_DataGame.GoogleFormUrl);
                OnClose();
            });
            Buttons[5].OnClickAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(0.3f)).Subscribe(_ =>
            {
                OnClose();
            });
        }

        /// <summary>
        /// ページ設定
        /// </summary>
        /// <param name="page"></param>
        private void SetPage(int page)
        {
            // Texts are laid out in pairs per page, so the enum order matters: page 3 reads
            // ReviewPage1 + 4 and ReviewPage1Comment + 4.
            _TextTitle.text = TextData.InGame(TextData.TextInGame.ReviewPage1 + (2 * (page - 1)));
            _TextComment.text = TextData.InGame(TextData.TextInGame.ReviewPage1Comment + (2 * (page - 1)));

            // All buttons are hidden first, then only the current page's set is shown; a page
            // outside 1 to 3 leaves every button hidden and the alignment unchanged.
            Buttons.ForEach(btn => btn.gameObject.SetActive(false));

            switch (page)
            {
                case 1:
                    _TextComment.alignment = TextAnchor.UpperCenter;
                    Buttons[0].gameObject.SetActive(true);
                    Buttons[1].gameObject.SetActive(true);
                    Buttons[2].gameObject.SetActive(true);
                    break;
                case 2:
                    _TextComment.alignment = TextAnchor.MiddleCenter;
                    Buttons[3].gameObject.SetActive(true);
                    SoundManager.Instance?.PlaySe(SoundManager.Se.Decide);
                    break;
                case 3:
                    _TextComment.alignment = TextAnchor.MiddleCenter;
                    Buttons[4].gameObject.SetActive(true);
                    Buttons[5].gameObject.SetActive(true);
                    SoundManager.Instance?.PlaySe(SoundManager.Se.Decide);
                    break;
            }
        }

        public override void OnOpen()
        {
            base.OnOpen();
            AdRectangle.Hide();
            AdBanner.Show();
        }

        /// <summary>
        /// Closing by any button resumes the result sequence that was paused when the prompt
        /// opened.
        /// </summary>
        public override void OnClose()
        {
            base.OnClose();
            UIManager.Instance.OnNext();
        }

        /// <summary>
        /// Left empty, so no sound effect plays when the prompt opens.
        /// </summary>
        protected override void PlaySeOpen()
        { }
    }
}
