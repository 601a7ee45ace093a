/*
 * Builds one run's statistics from the game status stream. Setup starts a fresh record. Play and
 * Continue raise their counters and install the frame-time accumulator. GameOver copies the saved
 * play count and total money into the record. Score changes are copied into the record whenever
 * one exists.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Utility;
using UniRx;

namespace UnityGame.App
{
	public class PlayRecorder : ActionBase, IPlayRecorder
	{
		private PlayRecorderData	_PlayRecorderData	= null;

		private void	Start()
		{
			var game	= GameController.Instance;
			var stream	= game.StreamStatus;
			var save	= SaveManager.Instance.Game;

			// Adds each frame's deltaTime to PlayTime. It is installed into _Update on Play and
			// Continue and replaced through SetNothing on GameOver.
			var proc	= (UnityAction)delegate()
			{
				_PlayRecorderData.PlayTime	+= Time.deltaTime;
			};

			stream.Where( s => s == GameStatus.Setup ).Subscribe(( _ ) =>
			{
				_PlayRecorderData		= new PlayRecorderData();
			});
			stream.Where( s => s == GameStatus.Play ).Subscribe(( _ ) =>
			{
				save.PlayCount++;

				_Update	= proc;
			});
			stream.Where( s => s == GameStatus.GameOver ).Subscribe(( _ ) =>
			{
				_PlayRecorderData.PlayCount		= save.PlayCount;
				_PlayRecorderData.TotalMoney	= game.TotalMoney;
				SetNothing();
			});
			stream.Where( s => s == GameStatus.Continue ).Subscribe(( _ ) =>
			{
				_PlayRecorderData.ContinueNum++;
				_Update	= proc;
			});
			game.StreamScore.Where( _ => _PlayRecorderData != null ).Subscribe(( _ ) =>
			{
				_PlayRecorderData.Score	= game.Score;
			});
		}
		public	PlayRecorderData	GetPlayRecord()
		{
			// Creates an empty record on demand, so callers get a record even before the first
			// Setup.
			return	_PlayRecorderData ?? ( _PlayRecorderData = new PlayRecorderData() );
		}
	}
}
