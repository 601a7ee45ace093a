/*
 * Sets up one store entry for a character and keeps it in step with the selected character and the
 * total money. Special entries get fixed styling. Their background button only opens StorePopup,
 * and they skip the refresh entirely. Normal entries show a silhouette with a release button until
 * their id is in the save's released list. After that, the background click selects the character.
 * Both StorePopup openings pass the CharacterData as ArgumentObject.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App.UI;
using UnityGame.Core;
using UnityGame.Core.UI;
using static UnityGame.App.DataCharacter;

namespace UnityGame.App.UI
{
    public class StoreItem : MonoBehaviour
    {
        [SerializeField] private Button _BtnBg = default;
        [SerializeField] private Image _ImageBg = default;
        [SerializeField] private Image _ImageCharacter = default;
        [SerializeField] private Text _TextName = default;
        [SerializeField] private Text _TextCost = default;
        [SerializeField] private GameObject _Selected = default;
        [SerializeField] private Button _BtnRelease = default;
        [SerializeField] private Material _MaterialSilhouette = default;

        readonly Color _ColorSilhouette = new Color(0.2f, 0.2f, 0.2f);
        readonly Color _ColorSpecial = new Color(0.8f, 0.8f, 0.105882354f);

        public void Setup(CharacterData data)
        {
            GameController game = Singleton<GameController>.Instance;
            var save = SaveManager.Instance.Game;

            _ImageBg.sprite = data.SpriteBg;
            _ImageCharacter.sprite = data.SpriteStore;
            _TextName.text = data.Name;
            _TextCost.text = $"{data.Cost}{TextData.MoneyUnit}";

            if (data.IsSpecial)
            {
                // Special entries show the cost followed by 兆 and the money unit without its first
                // character.
                _TextCost.text = $"{data.Cost}兆{TextData.MoneyUnit.Substring(1)}";
                _TextName.color = _ColorSpecial;
                _TextCost.color = _ColorSpecial;
                _BtnBg.transition = Selectable.Transition.None;
                _BtnBg.interactable = true;
                _BtnRelease.gameObject.SetActive(false);
                _Selected.SetActive(false);
            }

            // A normal entry's background click selects the character only if its id is already
            // released; clicks on locked entries are filtered out.
            _BtnBg.OnClickAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(0.3f)).Where(_ => !data.IsSpecial)
                .Where(_ => save.CharacterReleaseId.Any(c => c == data.Id)).Subscribe(_ =>
                {
                    game.CharacterId = data.Id;
                    SoundManager.Instance?.PlaySe(SoundManager.Se.Decide);
                });

            _BtnBg.OnClickAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(0.3f)).Where(_ => data.IsSpecial).Subscribe(_ =>
            {
                UIManager.Instance.Show("StorePopup", new PopupParam() { ArgumentObject = data });
            });

            // Money is checked again here, on top of the interactable state, so the popup opens
            // only when the total covers the cost at click time.
            _BtnRelease.OnClickAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(0.3f)).Where(_ => game.TotalMoney >= data.Cost)
                .Subscribe(_ => UIManager.Instance.Show("StorePopup", new PopupParam() { ArgumentObject = data }));

            // Shows the selected marker and the unlocked look for released entries. Locked entries
            // get the release button, enabled only if the money suffices, plus the cost text and a
            // dark silhouette.
            System.Action updateContent = () =>
            {
                if (data.IsSpecial)
                {
                    return;
                }

                var isKaihou = save.CharacterReleaseId.Any(c => c == data.Id);
                _Selected.SetActive(game.CharacterId == data.Id);
                _BtnBg.interactable = isKaihou;
                _TextCost.enabled = !isKaihou;
                _BtnRelease.gameObject.SetActive(!isKaihou);

                if (!isKaihou)
                {
                    _BtnRelease.interactable = game.TotalMoney >= data.Cost;
                }

                _TextName.enabled = isKaihou;
                _ImageCharacter.material = isKaihou ? null : _MaterialSilhouette;
                _ImageCharacter.color = isKaihou ? Color.white : _ColorSilhouette;
            };

            game.StreamCharacterId.Subscribe(_ => updateContent());

            // Money changes refresh only while the release button is shown; once an entry is
            // released the button is hidden, so its later money updates are ignored.
            game.StreamTotalMoney.Where(_ => _BtnRelease.gameObject.activeSelf).Subscribe(_ => updateContent());

            // Runs once right away so the entry is correct before any stream emits.
            updateContent();
        }
    }
}
