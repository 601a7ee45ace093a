/*
 * Holds the game's persistent data and supplies it to the SaveSystem base through overrides. The
 * data is a serializable tree of config settings and game progress, reached through Config and
 * Game. LoadJson replaces the whole tree from JSON. CompletedLoad then gives a save with no Guid a
 * fresh random one and makes sure character 0 is unlocked. Score and Money pass through
 * Protector.Mask on every read and write.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App
{
	public class SaveManager : SaveSystem
	{
		protected override	string			AesIV		=> "YOUR_AES_IV_HERE";
		protected override	string			AesKey		=> "YOUR_AESKEY_HERE";
		/// <summary>
		/// Casts the SaveSystem singleton, so the cast works only when the registered instance is a
		/// SaveManager.
		/// </summary>
		public				static	SaveManager	Instance	=> (SaveManager)Singleton<SaveSystem>.Instance;
		protected override	SaveDataBase	_AppData	=> _SaveData;
		[Serializable]
		public class ConfigData
		{
			public	bool		IsReview		= false;
			public	int			ReviewCount		= 0;
			public	bool		IsSound			= true;
		}
		public ConfigData	Config		=> _SaveData.Config;

		[Serializable]
		public class GameData
		{
			public	bool	IsHack		= false;
			public	int		PlayCount	= 0;
	
			public	bool	IsOnceComitPlayerNum			= false;
			public	int		IntervalCommunicationPlayNum	= 0;

			private  int	_Score	= 0;
			public	int		Score
			{
				// Mask is applied on both get and set. For a value read back to equal the value
				// written, applying Mask twice must give the original number.
				get{ return _Protector.Mask(_Score);}
				set{ _Score	= _Protector.Mask(value);}
			}
			private  int	_Money	= 0;
			public	int		Money
			{
				get{ return _Protector.Mask(_Money);}
				set{ _Money	= _Protector.Mask(value);}
			}
			public	int		CharacterId	            = 0;

			public	string	Guid		= string.Empty;
			public	string	Name		= string.Empty;
			public	List<int>	CharacterReleaseId	= new List<int>();

			public	int		AdPopupCount				= 0;
			public	int		AdInterstitialCount			= 0;

			Protector		_Protector					= new Protector();

			/// <summary>
			/// The initial zeros go through the setters, so the fields start in their masked form.
			/// </summary>
			public GameData()
			{
				Score			= 0;
				Money			= 0;
			}
		}
		public GameData	Game		=> _SaveData.Game;

		[Serializable]
		public class SaveData : SaveDataBase
		{
			public	ConfigData			Config	= new ConfigData();
			public	GameData			Game	= new GameData();
		}
		[SerializeField]
		private	SaveData	_SaveData	= new SaveData();

		protected override void LoadJson(string json)
		{
			_SaveData	=	JsonMapper.ToObject<SaveData>( json );
		}
		protected override void CompletedLoad()
		{
			// A save without an id gets a new Guid. CheckHacking looks this id up in the ranking
			// class.
			if(string.IsNullOrEmpty(Game.Guid))
			{
				Game.Guid = System.Guid.NewGuid().ToString();
			}

			// Makes sure any loaded or new save has at least character 0 unlocked.
			if(Game.CharacterReleaseId.Count == 0)
			{
				Game.CharacterReleaseId.Add(0);
			}
		}
		protected override void CompletedSave()
		{
		}
	}
}
