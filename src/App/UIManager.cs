/*
 * Popup system for the app that also drives the results sequence through a ResultStatus property.
 * A GameOver status starts the sequence, and reaching Result fetches the player count from the
 * ranking.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App.UI;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityGame.Utility;

namespace UnityGame.App
{
    /// <summary>
    /// UI管理
    /// </summary>
    [DisallowMultipleComponent]
    public class UIManager : PopupSystem
    {
        public Ranking Ranking => _Ranking;
        Ranking _Ranking = new Ranking();

        public IObservable<ResultStatus> StreamResult => _StreamResult;
        /// <summary>
        /// Because this is a ReactiveProperty, setting it to the value it already holds emits
        /// nothing.
        /// </summary>
        ReactiveProperty<ResultStatus> _StreamResult = new ReactiveProperty<ResultStatus>();

        /// <summary>インスタンス</summary>
        public new static UIManager Instance => (UIManager)PopupSystem.Instance;

        void Start()
        {
            var stream = Singleton<GameController>.Instance.StreamStatus;
            stream.Where(s => s == GameStatus.GameOver).Subscribe(_ => _StreamResult.Value = ResultStatus.GameOver);

            _StreamResult.Where(s => s == ResultStatus.Result).Subscribe(_ => _Ranking.FetchPlayerNum(true));
        }

        /// <summary>
        /// UI表示
        /// </summary>
        /// <param name="nameUI"></param>
        public void ShowFromInspector(string nameUI)
        {
            Show(nameUI);
        }

        public void OnNext()
        {
            // Steps to the next enum member, so the declared order of ResultStatus is the order of
            // the result screens; for example, Review advances to whatever member follows it.
            _StreamResult.Value += 1;
        }
    }
}
