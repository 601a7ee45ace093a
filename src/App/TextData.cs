/*
 * Loads all UI, share and notification text from a JSON asset once, in Awake, and serves it by
 * enum through static accessors on the singleton instance. Each enum's member order is the index
 * into the matching JSON list, so adding, removing or reordering a member needs the same change in
 * the JSON. InGame, Share and Push turn each backslash-n pair into a line break. ScoreUnit and
 * MoneyUnit return their text without that replacement.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityGame.Core;

namespace UnityGame.App
{
	public class TextData : Singleton<TextData>
	{
		private class JsonFormat
		{
			public	List<string>	TextInGame	{ get; set;} = new List<string>();
			public	List<string>	TextShare	{ get; set;} = new List<string>();
			public	List<string>	TextPush	{ get; set;} = new List<string>();
		}
		public	enum TextInGame
		{
			MoneyUnit, 
			ScoreUnit, 
			TutorialStart,
			AdPopupClose,
			VideoDescription,
			Continue,
			ContinuePositive,
			ContinueNegative,
			ResultTitle,
			ResultContent1,
			ResultContent2,
			ResultContent3,
			InRanking,
			RankingRank,
			RankingName,
			RankingSend,
			RankingTitle,
			RankingBack,
			RankingContent1,
			RankingContent2,
			RankingContent3,
			PurchaseTitle,
			PurchaseBack,
			PurchaseRelease,
			PurchasePopupTitle,
			PurchaseYes,
			PurchaseNo,
			ReviewPage1,
			ReviewPage1Comment,
			ReviewPage2,
			ReviewPage2Comment,
			ReviewPage3,
			ReviewPage3Comment,
			ReviewPositive,
			ReviewNormal,
			ReviewNegative,
			ReviewFinish,
			ReviewYes,
			ReviewNo,
			StoreSpecialText,
			StoreSpecialClose,
		}
		public	enum TextPush
		{
			Text1,
			Text2,
			Text3
		}
		public	enum	TextShare
		{
			Top,
			Result,
			AppTitle,
			HashTag
		}
		[SerializeField]
		private	TextAsset	_Json		= null;
		private JsonFormat _Text;
		private	void	Awake()
		{
			// Parsed in Awake, so the static accessors work only after this object has awoken. A
			// list shorter than its enum makes a lookup of a missing index throw.
			_Text	= JsonMapper.ToObject<JsonFormat>( _Json.text );
		}
		static	public	string	InGame( TextData.TextInGame type )
		{
			return	ReplaceEnterCode(Instance._Text.TextInGame[(int)type]);
		}
		static	public	string	Share( TextData.TextShare type )
		{
			return	ReplaceEnterCode(Instance._Text.TextShare[(int)type]);
		}
		static	public	string	Push( TextData.TextPush type )
		{
			return	ReplaceEnterCode(Instance._Text.TextPush[(int)type]);
		}
		static	public	string	ScoreUnit
		{
			get	{ return	Instance._Text.TextInGame[(int)TextInGame.ScoreUnit];}
		}
		static	public	string	MoneyUnit
		{
			get	{ return	Instance._Text.TextInGame[(int)TextInGame.MoneyUnit];}
		}
		static	string	ReplaceEnterCode(string org)
		{
			// Replaces each backslash followed by n, as the parsed JSON text holds it, with a real
			// newline.
			return	org.Replace("\\n", "\n");
		}
	}
}
