/*
 * Keeps a local copy of an online leaderboard stored in NCMB, plus a shared play counter.
 * FetchTopRanker downloads the 200 highest scores not marked Invalid, at most once every ten
 * minutes. It then checks whether this save's id has a row marked Invalid and flags the save if
 * so. IsRankin places a score against the cached list. PostRanking creates or updates this user's
 * row and merges it into the cache, which stays sorted and capped without a refetch.
 * FetchPlayerNum reads the shared count row and batches local plays, uploading them five at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NCMB;
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.App
{
	public class Ranking
	{
		public	const	int	MaxRanking			= 200;

		/// <summary>
		/// 600 seconds, measured against Time.realtimeSinceStartup.
		/// </summary>
		private	const	float	IntervalSec			= 60.0f * 10.0f;
		private const	string	ClassName			= "Ranking";
		private const	string	ClassNamePlayNum	= "PlayCount";
		private const	int	IntervalCommunicationCount	= 5;

		private	float			_FetchTime	= 0;
		private	bool			_IsFetch	= false;
		private	bool			_IsFetching	= false;

		private	List<RankingData>		_RankingList = new List<RankingData>(MaxRanking);


		public	int						Rank {get; set;} = 0;
		public	int						PlayerNum	=> _PlayerNum;		
		public	bool					IsFetchingPlayerNum{get; set;}
		public List<RankingData>	RankingList => _RankingList;
		public	bool					IsUpdated{get; set;} = false;

		public	void	FetchTopRanker()
		{
			// A filled list, or a request still in flight, is replaced only after ten minutes. An
			// empty, idle list is fetched at once. Example: after a fetch at t = 100 s, a call at
			// 500 s returns early, while a call at 700 s clears the list and refetches.
			if ( 0 < _RankingList.Count || _IsFetching )
			{
				if ( Time.realtimeSinceStartup - _FetchTime < IntervalSec )
				{
					return;
				}
				_RankingList.Clear();
			}

			_IsFetching	= true;
			_FetchTime	= Time.realtimeSinceStartup;


			var query	= new NCMBQuery<NCMBObject>(ClassName);
			query.OrderByDescending("Score");
			query.WhereEqualTo("Invalid",false);
			query.Limit	= MaxRanking;
			
			query.FindAsync((List<NCMBObject> objList ,NCMBException e)=>
			{
				_IsFetching = false;
				if (e != null)
				{
				}
				else
				{
					_IsFetch	= true;
					foreach ( var obj in objList )
					{
						var data		= new RankingData();
						data.Score		= Convert.ToInt32( obj["Score"]);
						data.Name		= Convert.ToString( obj["Name"]);
						data.Guid		= obj["UserId"].ToString();
	
						_RankingList.Add( data );
					}
					IsUpdated			= true;

				}
				// Runs after every response, whether or not it succeeded.
				CheckHacking();
			});
		}
		private	void	CheckHacking()
		{
			var save	= SaveManager.Instance;
			var guid	= save.Game.Guid;
			// Skipped once the save is flagged or when it has no id. A match sets IsHack and
			// saves, and from then on PostRanking stops uploading.
			if ( save.Game.IsHack == false && string.IsNullOrEmpty( guid ) == false )
			{
				var query	= new NCMBQuery<NCMBObject>(ClassName);
				query.WhereEqualTo("UserId",guid);
				query.WhereEqualTo("Invalid",true);
				query.FindAsync((List<NCMBObject> objList ,NCMBException e)=>
				{
					if ( e == null && 0 < objList.Count )
					{
						save.Game.IsHack	= true;
						save.Save();
					}
				});
			}
		}
		/// <summary>
		/// ランキングインしているか判定。
		/// </summary>
		/// <returns><c>true</c>, if rankin was ised, <c>false</c> otherwise.</returns>
		/// <param name="score">Score.</param>
		public	bool	IsRankin( int score )
		{
			// With nothing cached, this starts a fetch and returns false instead of waiting for
			// it.
			if ( _RankingList == null || _RankingList.Count == 0 )
			{
				FetchTopRanker();
				return false;
			}

			var rank	= GetMyRank(score);
			return	0 < rank && rank <= MaxRanking;
		}
		private	int	GetMyRank(int score)
		{
			// The result is also stored in Rank. It starts one past the last entry, or at 1 for an
			// empty list after a successful fetch. Only a strictly higher score passes an entry.
			// Example: with scores 900, 500 and 300, a score of 600 gives 2 and 100 gives 4. With
			// a full list of 200, a score below all of them gives 201, which IsRankin rejects.
			Rank			= 0 < _RankingList.Count ?  _RankingList.Count +1 : 0;
			Rank			= Rank == 0 && _IsFetch ? 1 : Rank;
			for ( int i=0;i<_RankingList.Count;i++)
			{
				if ( score > _RankingList[i].Score )
				{
					Rank	= i +1;
					break;
				}
			}
			return	Rank;
		}
		public	void	PostRanking(PlayRecorderData record , UnityAction success , UnityAction failure )
		{
			 // A flagged save skips the upload. The record is merged only into the local list, and
			 // success is reported.
			 if ( SaveManager.Instance.Game.IsHack )
			 {
				 AddRankingData(record);
				 success();
			 }
			 else
			 {
				// Fills every column on the found row, or on a new one, and saves it
				// asynchronously. Only a successful save updates the cache before success runs.
				UnityAction<NCMBObject>	SaveAsync = delegate( NCMBObject obj)
				{
					if ( obj == null ) { obj = new NCMBObject(ClassName);}
					obj["Score"] 		= record.Score;
					obj["Name"] 		= record.Name;
					obj["Invalid"] 		= false;
					obj[ClassNamePlayNum] 			= record.PlayCount;
					obj["Continue"]		= record.ContinueNum;
					obj["Money"]		= record.TotalMoney;
					obj["PlayTime"]		= record.PlayTime;
					obj["UserId"]		= record.Guid;

					obj.SaveAsync(delegate (NCMBException e)
					{
						if (e == null)
						{
							AddRankingData(record);
							success.Invoke();
						}
						else
						{
							failure.Invoke();
						}
					});
				};

			 	var query	= new NCMBQuery<NCMBObject>(ClassName);
			 	query.WhereEqualTo("UserId",record.Guid);
				// Reuses this user's existing row so each id keeps one entry. A failed lookup
				// calls failure.
				query.Find((List<NCMBObject> objList ,NCMBException e)=>
				{
					if (e == null)
					{
						SaveAsync( objList.Count > 0 ? objList[0] : null);
					}
					else
					{
						failure.Invoke();
					}
				});
			 }
		}

		private void AddRankingData(PlayRecorderData record)
		{
			// Matching by Guid updates the player's cached entry in place instead of adding a
			// duplicate. The stored score is overwritten even by a lower one.
			var data	= _RankingList.Where( d => d.Guid.Equals( record.Guid)).FirstOrDefault();
			if ( data != null )
			{
				data.Name	= record.Name;
				data.Score	= record.Score;
			}
			else
			{
				data		= new RankingData();
				data.Name	= record.Name;
				data.Score	= record.Score;
				data.Guid	= record.Guid;

				_RankingList.Add( data );
			}


			// Sorts by descending score, then trims to MaxRanking. Example: 200 entries plus a new
			// player give 201, and the lowest is dropped.
			_RankingList.Sort((RankingData a , RankingData b)=>
			{
				return	b.Score - a.Score;
			});
			while( _RankingList.Count > MaxRanking )
			{
				_RankingList.RemoveAt( _RankingList.Count -1 );
			}
			IsUpdated			= true;
		}

		//---------------------------------------
		//	総プレイ回数を取得
		//---------------------------------------
		private	int				_PlayerNum	= 0;
		private	NCMBObject		_PlayerNumObject	= null;
		private	bool?			_IsOnceComitPlayerNum	= null;
		/// <summary>
		/// count is the number of plays not yet uploaded, read from the save. The server is read
		/// when no row is cached, while the one-time check has not been made, or once five or more
		/// plays are pending. After a read, the total is the server Count plus the pending plays.
		/// Example: with 3 pending and increment set, count becomes 4. With a row cached and the
		/// check done, no read happens, and 4 is saved.
		/// </summary>
		public	void	FetchPlayerNum(bool increment)
		{
			var save	= SaveManager.Instance;
			var count	= save.Game.IntervalCommunicationPlayNum;
			// The local total rises at once, so it shows the new play before any server response.
			if ( increment ) {	_PlayerNum++; count++;	}

			if ( _PlayerNumObject == null || _IsOnceComitPlayerNum.HasValue == false || IntervalCommunicationCount <= count )
			{
				IsFetchingPlayerNum		= true;
				var query				= new NCMBQuery<NCMBObject>(ClassNamePlayNum);
				query.FindAsync((List<NCMBObject> objList ,NCMBException e)=>
				{
					IsFetchingPlayerNum	= false;
					if ( objList != null && 0 < objList.Count )
					{
						// The one-time check runs on the first response with pending plays. It is
						// true only when the save shows no earlier upload, which forces an upload
						// even below five.
						if (_IsOnceComitPlayerNum.HasValue  == false && 0 < count )
						{
							_IsOnceComitPlayerNum	= false;
							if ( save.Game.IsOnceComitPlayerNum == false )
							{
								_IsOnceComitPlayerNum	= true;
								save.Game.IsOnceComitPlayerNum	= true;	
								save.Save();
							}
						}
						_PlayerNumObject	= objList[0];
						_PlayerNum			= Convert.ToInt32( _PlayerNumObject["Count"] );
						_PlayerNum			+= count;

						// Pushes the pending plays with Increment and resets the saved pending
						// count to zero.
						if ( IntervalCommunicationCount <= count || (_IsOnceComitPlayerNum.HasValue && _IsOnceComitPlayerNum.Value ) )
						{
							_IsOnceComitPlayerNum				= false;

							_PlayerNumObject.Increment( "Count" , count );
							_PlayerNumObject.SaveAsync();
							save.Game.IntervalCommunicationPlayNum	= 0;
							save.Save();
						}
					}
				});
			}

			// Persists the pending count so plays not yet uploaded survive a restart.
			if ( increment )
			{
				save.Game.IntervalCommunicationPlayNum	= count;
				save.Save();
			}
		}



		/// <summary>
		/// One cached leaderboard row. Guid holds the UserId column used to find a player's own
		/// entry.
		/// </summary>
		public class RankingData
		{
			/// <summary>
			/// Score
			/// </summary>
			/// <value>The score.</value>
			public	int		Score		{ get; set;}
			/// <summary>
			/// Name
			/// </summary>
			/// <value>The name.</value>
			public	string		Name		{ get; set;}
			public	string		Guid		{ get; set;}
		}

	}
}
