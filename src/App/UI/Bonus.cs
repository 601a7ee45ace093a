/*
 * Shows current and total money on the bound Text lists and runs video buttons that grant a bonus
 * once per game. The texts read two view properties fed from GameController streams, so a bonus
 * can replay the count-up from the old amounts. _IsBonus is the shared gate: Cleanup clears it, a
 * finished video sets it, and while it is false the buttons are enabled each frame once
 * Ad.AdVideo.IsLoaded.
 */
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App.UI;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App.UI
{
	public class Bonus : MonoBehaviour, IBonus
	{	
		[SerializeField] private List<Text> _TextMoney = default;
		[SerializeField] private List<Text> _TextMoneyTotal = default;
		[SerializeField] List<Button> _BtnVideo = default;
		private Subject<Unit> _StreamStartVideo = new Subject<Unit>();
		private Subject<Unit> _StreamCompleteVideo = new Subject<Unit>();
		
		/// <summary>
		/// Displayed values, kept apart from GameController's own so ShowVideo can animate them.
		/// </summary>
		private ReactiveProperty<int> _StreamViewMoney = new ReactiveProperty<int>();
		private ReactiveProperty<int> _StreamViewTotal = new ReactiveProperty<int>();
		
		private ReactiveProperty<bool> _IsBonus = new ReactiveProperty<bool>();
		
		private void Start()
		{
			var game = GameController.Instance;

			game.StreamStatus
			.Where(s => s == GameStatus.Cleanup)
			.Subscribe(_ =>
			           {
						   _IsBonus.Value = false;
			           });

			game.StreamStatus
				.Where(s => s == GameStatus.GameOver)
				.Subscribe(_ =>
				           {
					           // At game over the buttons are usable only if no bonus was taken
					           // and a video is loaded.
					           SetButtonVideo( _IsBonus.Value == false && Ad.AdVideo.IsLoaded);
				           });
			
			game.StreamTotalMoney
				.Select(_ => game.TotalMoney)
				.Subscribe(v => 
				{
					_StreamViewTotal.Value = v;
				});
			
			game.StreamMoney
				.Select(_ => game.Money)
				.Subscribe(v => 
				{
					_StreamViewMoney.Value = v;
				});
		
			
			_StreamViewMoney
				.Subscribe(v => 
				{
					_TextMoney.ForEach( t => 
					{
						t.text = string.Format("{0}{1}",v,TextData.MoneyUnit);
					});
				});
			
			_StreamViewTotal
			.Subscribe(v => 
			{
				_TextMoneyTotal.ForEach( t => 
					{
						t.text = string.Format("{0}{1}",v,TextData.MoneyUnit);
					});
			});
			
			_BtnVideo.ForEach( btn => 
			               {
							   // Clicks within 0.3 seconds of an accepted click are ignored, so a
							   // double tap starts only one video.
							   btn.OnClickAsObservable()
							   	.ThrottleFirst(System.TimeSpan.FromSeconds(0.3f))
							   	.Subscribe(_ => ShowVideo());
			               });			
			
			// ReactiveProperty emits its current value on subscribe, so the buttons are enabled
			// here before any load check.
			_IsBonus
				.Subscribe(b => SetButtonVideo( b == false));
			
			gameObject.UpdateAsObservable()
				.Where(_ => _IsBonus.Value == false)
				.Where(_ => Ad.AdVideo.IsLoaded)
				.Subscribe(_ => 
				          {
							SetButtonVideo(true);
				          });			
		}

		private void SetButtonVideo(bool enable)
		{
			_BtnVideo.ForEach( btn => 
			{
				btn.interactable = enable;
				if( btn.GetComponent<Animator>() != null)
				{
					btn.GetComponent<Animator>().enabled = enable;
				}
			});
		}

		private void ShowVideo()
		{
			_StreamStartVideo.OnNext(Unit.Default);

			Ad.AdVideo.Show(() =>
			{			
				// ボタン通知
				_StreamCompleteVideo.OnNext(Unit.Default);
				
				_IsBonus.Value = true;
				SetButtonVideo(false);
			
				int oldMoney = GameController.Instance.Money;
				int oldTotal = GameController.Instance.TotalMoney;
				
				GameController.Instance.CalcVideoMoney();
				
				// Shows the pre-bonus amounts first; with 100 rising to 300, the text holds 100
				// for 0.5 s, then counts up to 300 over 0.5 s, truncating each step to int.
				_StreamViewMoney.Value = oldMoney;
				_StreamViewTotal.Value = oldTotal;
				
				LeanTween.value(oldMoney,GameController.Instance.Money,0.5f)
					.setDelay(0.5f)
					.setOnUpdate((float v) => 
					{
						_StreamViewMoney.Value = (int)v;
						
					});
					
				
				LeanTween.value(oldTotal,GameController.Instance.TotalMoney,0.5f)
					.setDelay(0.5f)
					.setOnUpdate((float v) => 
					{
						_StreamViewTotal.Value = (int)v;
					});
			});				
			
			SoundManager.Instance?.PlaySe(SoundManager.Se.Decide);
		}

		public IObservable<Unit> OnStartVideo() => _StreamStartVideo;
		public IObservable<Unit> OnCompleteVideo() => _StreamCompleteVideo;
	}
}
