/*
 * Confirms a character unlock or shows the special notice in place of it. OnOpen switches the
 * buttons and the cost text between the two cases. OnDecide spends money and records the release
 * when the character is affordable and not yet owned.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App.UI;
using UnityGame.Core;
using UnityGame.Core.UI;
using static UnityGame.App.DataCharacter;

namespace UnityGame.App.UI
{
    /// <summary>
    /// Unlock confirmation; ArgumentObject must be a CharacterData, otherwise data is null and
    /// OnOpen throws.
    /// </summary>
    public class StorePopup : UIBase
    {
        [SerializeField] private Text _TextName = default;
        [SerializeField] private Text _TextCost = default;
        [SerializeField] private Image _ImageCharacter = default;

        int _DefaultFontSize;
        float _DefaultLineSpacing;

        protected override void Awake()
        {
            base.Awake();

            // The prefab's font size and line spacing are captured here, so a normal open can undo
            // the larger spacing a special open sets.
            _DefaultFontSize = _TextCost.fontSize; 
            _DefaultLineSpacing = _TextCost.lineSpacing;
        }

        public override void OnOpen()
        {
            base.OnOpen();

            CharacterData data = _PopupParam.ArgumentObject as CharacterData;

            _TextName.text = data.Name;
            if (data.IsSpecial)
            {
                // Special entries get a single close button and fixed text, since there is nothing
                // to buy.
                _UI.FindObject("ButtonCancel").SetActive(false);
                _UI.FindObject("ButtonDecide").SetActive(false);
                _UI.FindObject("ButtonClose").SetActive(true);
                _TextCost.fontSize = 42;
                _TextCost.lineSpacing = 1.2f;
                _TextCost.text = TextData.InGame(TextData.TextInGame.StoreSpecialText);
            }
            else
            {
                _UI.FindObject("ButtonCancel").SetActive(true);
                _UI.FindObject("ButtonDecide").SetActive(true);
                _UI.FindObject("ButtonClose").SetActive(false);
                _TextCost.fontSize = _DefaultFontSize;
                _TextCost.lineSpacing = _DefaultLineSpacing;
                // The localized title is a format string taking the cost as {0} and the money unit
                // as {1}.
                _TextCost.text = string.Format(TextData.InGame(TextData.TextInGame.PurchasePopupTitle), data.Cost, TextData.MoneyUnit);
            }

            _ImageCharacter.sprite = data.SpriteStoreLarge;
        }

        public override void OnDecide()
        {
            CharacterData data = _PopupParam.ArgumentObject as CharacterData;
            GameController game = Singleton<GameController>.Instance;
            var save = SaveManager.Instance.Game;

            // Both conditions are checked again at decide time, so a changed balance or an already
            // released id results in no purchase; the popup still closes through base.OnDecide.
            if (game.TotalMoney >= data.Cost && !save.CharacterReleaseId.Any(id => id == data.Id))
            {
                // The id is added to the released list before CharacterId is set, so anything that
                // reacts to the new selection sees the character as released. Money is clamped at
                // zero and copied into save.Money.
                save.CharacterReleaseId.Add(data.Id);
                game.TotalMoney = Mathf.Max(game.TotalMoney - data.Cost, 0);
                save.Money = game.TotalMoney;
                game.CharacterId = data.Id;
            }

            base.OnDecide();
        }
    }
}
