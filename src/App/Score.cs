/*
 * Turns the player's horizontal position into the game score. On Setup or Continue it drops any
 * earlier subscription and follows the tagged player's position stream. Score becomes the floor of
 * x times the stage's scaling, never below zero, and GameOver stops the updates. Example: x 12.7
 * with a scaling of 10 gives 127, and x -3 gives 0.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UniRx;
using UnityGame.Core;

namespace UnityGame.App
{
	public class Score : MonoBehaviour
	{
		[SerializeField]
		private	DataStage	_Data		= null;

		private void	Start()
		{
			var game	= GameController.Instance;
			var stream	= game.StreamStatus;

			IDisposable	attach	= null;

			stream.Where( s => s == GameStatus.Setup || s == GameStatus.Continue ).Subscribe(( _ ) =>
			{
				attach?.Dispose();
				// If no object has the player tag, attach stays null and the score is not updated.
				attach	= GameObject.FindGameObjectWithTag( Tag.Player )?.GetComponentInChildren<IObservablePosition>().OnPosition().Subscribe( (pos) =>
				{
					game.Score	= Mathf.Max( Mathf.FloorToInt( pos.x * _Data.WorldToScoreScaling ) , 0 );
				});
			});
			stream.Where( s => s == GameStatus.GameOver ).Subscribe(( _ ) =>
			{
				attach?.Dispose();
				attach	= null;
			});
		}
	}
}
