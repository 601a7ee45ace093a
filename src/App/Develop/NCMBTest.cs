/*
 * On start, asks the ranking object for its top rankers, then wires the ButtonRegistered button
 * under Canvas. Each click takes the play record from the _PlayRecorder object and replaces its
 * score with a random value. If that score ranks in, it opens the RankingRegistered screen, and it
 * then asks for the player count.
 */
#pragma warning disable 0649
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.App.Develop
{
    /// <summary>
    /// ランキング登録するボタン
    /// </summary>
    public class NCMBTest : MonoBehaviour
    {
        [SerializeField] private GameObject _PlayRecorder = default;

        private void Start()
        {
            var rank = UIManager.Instance.Ranking;
            rank.FetchTopRanker();

            var register = GameObject.Find("Canvas/ButtonRegistered");
            if (register == null)
            {
                return;
            }
            var button = register.GetComponent<Button>();
            if (button == null)
            {
                return;
            }

            button.OnClickAsObservable().Subscribe(_ =>
            {
                var data = _PlayRecorder.GetComponent<IPlayRecorder>()?.GetPlayRecord();
                // Integer Random.Range excludes its upper bound, so the score is 1 to 99.
                data.Score = Random.Range(1, 100);
                if (rank.IsRankin(data.Score))
                {
                    UIManager.Instance.Show("RankingRegistered");
                }

                rank.FetchPlayerNum(true);
            });
        }
    }
}
