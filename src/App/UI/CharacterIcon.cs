/*
 * Keeps this Image's sprite set to the SpriteStoreSmall of the _DataCharacter entry whose Id
 * matches each value from GameController.Instance.StreamCharacterId.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App.UI
{
    public class CharacterIcon : MonoBehaviour
    {
        [SerializeField] DataCharacter _DataCharacter = default;

        private void Start()
        {
            var image = GetComponent<Image>();
            var stream = GameController.Instance.StreamCharacterId;
            stream.Subscribe(id =>
                             {
                                 // With no matching Id, FirstOrDefault gives null and the sprite
                                 // is cleared.
                                 image.sprite = _DataCharacter
                                                .Characteres.Where(data => data.Id == id)
                                                .FirstOrDefault()?.SpriteStoreSmall;
                             });
        }
    }
}
