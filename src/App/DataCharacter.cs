/*
 * A ScriptableObject asset that holds a serializable list of character entries, each with an id,
 * name, cost, prefab, store and background sprites, and an IsSpecial flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App
{
	/// <summary> カイジ用データ </summary>
	[CreateAssetMenu(menuName = "カイジ/CreateCharacterAsset")]
	public class DataCharacter : DataBase
	{
		[System.Serializable]
		public class CharacterData
		{
			//-- 基本パラメータ --//
			public int Id;
			public string Name;
			public int Cost;

			// プレハブ
			public GameObject Prefab;

			//-- UI表示用パラメータ --//
			public Sprite SpriteStore;

			public Sprite SpriteStoreSmall;
			public Sprite SpriteStoreLarge;
			public Sprite SpriteBg;

			public bool IsSpecial;
		}

		/// <summary>
		/// Entries are edited as a list in the Inspector.
		/// </summary>
		public List<CharacterData> Characteres;
	}
}
