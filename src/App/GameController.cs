/*
 * Holds the game's status flow and counters. Every status goes through one subject: public To*
 * methods push statuses, and the Init, Setup, Continue and Cleanup handlers push the next one a
 * frame later (Init to Top, Setup to Play or Top, Continue to Play, Cleanup to Setup). GameOver
 * updates the high score, and high score, total money and character id are written to
 * SaveManager's game data.
 */
using UnityEngine;
using UniRx;
using UnityGame.Utility;
using UnityEngine.Events;
using UnityGame.Core;

namespace UnityGame.App
{
	public class GameController : Singleton<GameController>
	{
		[SerializeField] DataGame _Data;

		/// <summary>
		/// A plain Subject keeps no last status, so every handler in Start is subscribed before
		/// Init is pushed at its end.
		/// </summary>
		Subject<GameStatus> _StreamStatus { get; } = new Subject<GameStatus>();
		ReactiveProperty<bool> _StreamPause = new ReactiveProperty<bool>();			
		ReactiveProperty<int> _StreamScore = new ReactiveProperty<int>();			
		ReactiveProperty<int> _StreamHighScore = new ReactiveProperty<int>();			
		ReactiveProperty<int> _StreamMoney = new ReactiveProperty<int>();			
		ReactiveProperty<int> _StreamTotalMoney = new ReactiveProperty<int>();
		ReactiveProperty<int> _StreamContinueMoney = new ReactiveProperty<int>();
		ReactiveProperty<int> _StreamCharacterId = new ReactiveProperty<int>();

		#region 公開項目
		public IObservable<GameStatus> StreamStatus => _StreamStatus;
		public IObservable<bool> StreamPause => _StreamPause;

		public IObservable<int> StreamScore => _StreamScore;	
		/// <summary>現スコア</summary>
		Protector _Protector = new Protector();
		/// <summary>
		/// Each read and write of the four masked values goes through _Protector.Mask and their
		/// streams emit the stored result, so listeners read the property, as the score effects do.
		/// </summary>
		public int Score 
		{ 
			get => _Protector.Mask(_StreamScore.Value);
			set => _StreamScore.Value = _Protector.Mask(value);
		}

		public IObservable<int> StreamHighScore => _StreamHighScore;	
		public int HighScore 
		{ 
			get => _Protector.Mask(_StreamHighScore.Value);
			set => _StreamHighScore.Value = _Protector.Mask(value);
		}
			
		public IObservable<int> StreamMoney => _StreamMoney;	
		public int Money 
		{ 
			get => _Protector.Mask(_StreamMoney.Value);
			set => _StreamMoney.Value = _Protector.Mask(value);
		}
			
		public IObservable<int> StreamTotalMoney => _StreamTotalMoney;	
		public int TotalMoney 
		{ 
			get => _Protector.Mask(_StreamTotalMoney.Value);
			set => _StreamTotalMoney.Value = _Protector.Mask(value);
		}

		public IObservable<int> StreamContinueMoney => _StreamContinueMoney;
		int ContinueMoney 
		{ 
			get => _StreamContinueMoney.Value;
			set => _StreamContinueMoney.Value = value;
		}

		public bool CanContinue => TotalMoney >= ContinueMoney;

		public bool IsNewRecord {get; set;}

		public IObservable<int> StreamCharacterId => _StreamCharacterId;
		public int CharacterId 
		{ 
			get => _StreamCharacterId.Value;
			set => _StreamCharacterId.Value = value;
		}

		#endregion

		#region 
		/// <summary>ゲームオーバー中</summary>
		bool _IsGameOver;

		void Awake()
		{
			var savedata = SaveManager.Instance.Game;
			// 各種の設定
			Score = 0;			
			Money = 0;			
			HighScore =  savedata.Score;			
			TotalMoney =  savedata.Money;	
			CharacterId =  savedata.CharacterId;		
		}

		void Start()
		{
					
			// /////////////////////////////
			// 初期化
			_StreamStatus
				.Where(s=>s == GameStatus.Init)
				.DelayFrame(1)
				.Subscribe(_ => _StreamStatus.OnNext(GameStatus.Top));
			
			// ゲーム開始
			_StreamStatus
				.Where(s => s == GameStatus.Setup)
				.DelayFrame(1)
				.Subscribe(_ =>
				{
					Debug.Log("GameStatus Setup");
					// スコアをリセット
					Score = 0;			
					Money = 0;			
					IsNewRecord = false;		
					// コンテニュー金額をリセット
					ContinueMoney = _Data.ContinueInitMoney;			
					// _IsToTop, set by ToTop before its fade, turns this Cleanup-to-Setup pass
					// into a trip to Top; clearing it lets the next Setup start play.
					if(_IsToTop)
					{
						_IsToTop= false;
						_StreamStatus.OnNext(GameStatus.Top);	// トップへ行く			
					}
					else
					{
						_StreamStatus.OnNext(GameStatus.Play);	// ゲーム開始			
					}

				});	
			// ゲームプレイ中
			_StreamStatus
				.Where(s => s == GameStatus.Play)
				.Subscribe(_ =>
				{
					Debug.Log("GameStatus Play");
				});
			// ゲーム中断		
			_StreamStatus
				.Where(s => s == GameStatus.GameOver)
				.Subscribe(_ =>
				{
					Debug.Log("GameStatus GameOver");
					// ToGameOver ignores calls while this is set; Continue and Cleanup clear it.
					_IsGameOver = true;

					// ハイスコアの更新
					if(Score > HighScore)
					{
						IsNewRecord = true;
						HighScore = Score;
						SaveScore();
					}

					SaveMoney();
				});

			// コンテニューで復帰
			_StreamStatus
				.Where(s => s == GameStatus.Continue)
				.DelayFrame(1)
				.Subscribe(_ =>
				{
					Debug.Log("GameStatus Continue");
					// Payment floors total money at zero, then the price grows by
					// ContinueMoneyRatio, rounded up: price 100, ratio 1.5 and total 120 leave 20
					// and a next price of 150.
					_IsGameOver = false;
					// コンテニュー代支払い
					TotalMoney = Mathf.Max(TotalMoney - ContinueMoney, 0);	
					// コンテニュー代の設定
					ContinueMoney = Mathf.CeilToInt(ContinueMoney * _Data.ContinueMoneyRatio);			
					// ゲーム開始
					_StreamStatus.OnNext(GameStatus.Play);

					// データ保存
					SaveMoney();
				});


			// リトライ
			_StreamStatus
				.Where(s => s == GameStatus.Cleanup)
				.DelayFrame(1)
				.Subscribe(_ =>
				{
					Debug.Log("GameStatus Cleanup");
					_IsGameOver = false;
					_StreamStatus.OnNext(GameStatus.Setup);
				});

			// シーブマネージャーのキャラ処理
			var save = SaveManager.Instance;
			// ReactiveProperty sends its current value on subscribe and skips repeated equal
			// values, so this saves the loaded id once now and then on each real change.
			_StreamCharacterId
				.Subscribe(id => 
				{
					save.Game.CharacterId = id;		
					save.Save();
				});

			_StreamStatus.OnNext(GameStatus.Init);
		}

		void SaveMoney()
		{
			var save = SaveManager.Instance;
			save.Game.Money = TotalMoney;		
			save.Save();
		}
		void SaveScore()
		{
			var save = SaveManager.Instance;
			save.Game.Score = HighScore;		
			save.Save();
		}

		#endregion

		/// <summary>トップ画面へ行く</summary>
		bool _IsToTop;
		public void ToTop()
		{
			_IsToTop = true;

			FadeManager.Instance.BlackOut(0.5f,()=>
			{
				_StreamStatus.OnNext(GameStatus.Cleanup);
			});			
		}
		/// ゲーム起動
		public void ToSetup()
		{
			_StreamStatus.OnNext(GameStatus.Setup);
			// Unlike ToTop and ToCleanup, this pushes its status at once, without a fade, and
			// starts the game BGM.
			SoundManager.Instance?.PlayBgm(SoundManager.Bgm.Game, 1);
		}

		/// <summary>ゲームオーバー</summary>
		public void ToGameOver()
		{
			// ゲームオーバー中
			if(_IsGameOver) return;

			_StreamStatus.OnNext(GameStatus.GameOver);

		}

		/// <summary>コンテニュー</summary>
		public void ToContinue()
		{
			_StreamStatus.OnNext(GameStatus.Continue);
		}

		/// <summary>お掃除→リトライ</summary>
		public void ToCleanup()
		{
			FadeManager.Instance.BlackOut(0.5f,()=>
			{
				_StreamStatus.OnNext(GameStatus.Cleanup);
			});
		}

		/// <summary>ゲームストップ</summary>
		public void GamePause(bool pause)
		{
			_StreamPause.Value = pause;
			if(pause)
			{
				Time.timeScale = 0f;
			}
			else
			{
				Time.timeScale = 1f;
			}
		}

		/// <summary>報酬動画を見た時のお金</summary>
		public void CalcVideoMoney()
		{
			// The reward adds run money times (ratio minus 1): with ratio 3 and 50 earned,
			// ceil(50×2)=100 is added, so run money becomes 150, triple the original.
			int amount =  Mathf.CeilToInt(Money * (_Data.RewardMoneyRatio - 1f));
			TotalMoney += amount;
			Money += amount;

			SaveMoney();
		}

		/// <summary>アイテムゲット</summary>
		public void AddMoney(int amount)
		{
			// Run and total money rise together here without a save; total money is saved at game
			// over, continue and video reward.
			TotalMoney += amount;
			Money += amount;
			SoundManager.Instance?.PlaySe(SoundManager.Se.Money);
		}

	}
}
