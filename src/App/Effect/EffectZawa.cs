/*
 * Drives a particle system from the score: Setup and GameOver stop it, and scores at or above
 * ZawaStartScore set max particles and emission rate to the excess times each ratio, rounded up
 * and capped at MaxParticle.
 */
using UnityEngine;
using UnityGame.Core;
using UniRx;

namespace UnityGame.App.Effect
{

	public class EffectZawa : MonoBehaviour
	{
		const int MaxParticle = 100;

		[SerializeField] DataStage _Data;

		void Start()
		{
			var self = GetComponent<ParticleSystem>();
			var main = self.main;
			var emission = self.emission;

			var game = GameController.Instance;
			// ゲーム起動or死亡で終了
			game.StreamStatus
				.Where(s => s == GameStatus.Setup || s == GameStatus.GameOver)
				.Subscribe(_ =>
				{
					main.maxParticles = 0;
					emission.rateOverTime = 0;
				});

			// スコアによるざわ
			game.StreamScore
				.Select(_ => game.Score)
				.Where(score => score >= _Data.ZawaStartScore)
				.Select(score => score - _Data.ZawaStartScore)
				.Subscribe(score =>
				{
					// With ZawaStartScore 10, score 30 and ratio 2.5, the excess 20 gives 50; a
					// ratio of 6 would give 120, capped to 100.
					main.maxParticles = Mathf.Min(Mathf.CeilToInt(score * _Data.ZawaRatioMaxParticle), MaxParticle);
					emission.rateOverTime = Mathf.Min(Mathf.CeilToInt(score * _Data.ZawaRatioRateOverTime), MaxParticle);
				});
		}
	}
}
