/*
 * Creates, replaces and removes the doll prefab as the game status and the chosen character
 * change, keeping the doll as a child at height DefaultPosY. Flags in Start's closure tie the
 * streams together. isSetup stops a second spawn when Top is followed by Setup, isGameOver blocks
 * character swaps after death, and posDead carries the death position over to Continue.
 */
#pragma warning disable 0649
using UnityEngine;
using UnityEngine.Events;
using UniRx;
using UnityGame.Core;

namespace UnityGame.App
{
    /// <summary>
    /// 人形の生成
    /// </summary>
    public class DollGenerator : MonoBehaviour
    {
        private const float DefaultPosY = 3f;

        [SerializeField] private DataCharacter _Data = default;

        private void Start()
        {
            var game = Singleton<GameController>.Instance;
            var streamStatus = game.StreamStatus;

            var isSetup = false;
            var isGameOver = false;
            Vector2 posDead = Vector2.zero;

            GameObject doll = null;
            UnityAction generate = () =>
            {
                var data = _Data.Characteres.Find(c => c.Id == game.CharacterId);
                // An unknown CharacterId falls back to the first listed character.
                data = data == null ? _Data.Characteres[0] : data;
                doll = Instantiate(data.Prefab, new Vector2(0, DefaultPosY), Quaternion.identity, this.transform);
                isGameOver = false;
            };
            UnityAction destroy = () =>
            {
                // DestroyImmediate removes the old doll before generate creates the next one in
                // the same call.
                DestroyImmediate(doll);
                doll = null;
            };

            streamStatus.Where(_ => !isSetup).Where(s => (s == GameStatus.Top) || (s == GameStatus.Setup)).Do(_ =>
                {
                    isSetup = true;
                }).Subscribe(_ =>
                {
                    generate();
                });

            streamStatus.Where(s => s == GameStatus.GameOver).Subscribe(_ =>
            {
                isGameOver = true;

                // The shown position sources are ReactiveProperty values, which hand their current
                // value to a new subscriber, so Take(1) records the position at the moment of
                // death.
                doll?.GetComponentInChildren<IObservablePosition>()?.OnPosition().Take(1).Subscribe(pos =>
                {
                    posDead = pos;
                });
            });

            streamStatus.Where(s => s == GameStatus.Cleanup).Subscribe(_ =>
            {
                isSetup = false;
                destroy();
            });

            streamStatus.Where(s => s == GameStatus.Continue).Subscribe(_ =>
            {
                destroy();
                generate();

                // Only x is kept: a doll that died at (12.4, -5) restarts at (12.4, 3).
                doll.transform.position = new Vector2(posDead.x, DefaultPosY);
            });

            game.StreamCharacterId.Subscribe(id =>
            {
                if (!isGameOver)
                {
                    destroy();
                    generate();

                    isSetup = true;
                }
            });
        }
    }
}
