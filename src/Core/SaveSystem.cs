using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;

namespace UnityGame.Core
{
	/// <summary> セーブデータの基底 </summary>
	[Serializable]
	public class SaveDataBase
	{
	}

	/// <summary>
	/// セーブ管理
	/// The save is JSON, AES-encrypted with the UTF-8 bytes of AesKey and AesIV, in a file under
	/// Application.persistentDataPath.
	/// </summary>
	public abstract class SaveSystem : Singleton<SaveSystem>
	{
		private const string FileName = "save.dat";

		protected abstract string AesIV { get; }
		protected abstract string AesKey { get; }
		protected abstract SaveDataBase _AppData { get; }

		protected abstract void LoadJson(string json);
		protected abstract void CompletedLoad();
		protected abstract void CompletedSave();

		private string FilePath => Path.Combine(Application.persistentDataPath, FileName);

		//------------------------------------------
		// 初期
		//------------------------------------------
		protected virtual void Awake()
		{
			// Kept across scenes.
			DontDestroyOnLoad(gameObject);

			Load();
		}

		/// <summary> 読み込み </summary>
		private void Load()
		{
			// No file means the defaults stay.
			if (File.Exists(FilePath))
			{
				LoadJson(Decrypt(File.ReadAllBytes(FilePath)));
			}

			CompletedLoad();
		}

		/// <summary> 保存 </summary>
		public void Save()
		{
			var json = JsonMapper.ToJson(_AppData);
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllBytes(FilePath, Encrypt(json));
			CompletedSave();
		}

		private Aes CreateAes()
		{
			var aes = Aes.Create();
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			aes.Key = Encoding.UTF8.GetBytes(AesKey);
			aes.IV = Encoding.UTF8.GetBytes(AesIV);
			return aes;
		}

		private byte[] Encrypt(string text)
		{
			using (var aes = CreateAes())
			{
				var bytes = Encoding.UTF8.GetBytes(text);
				return aes.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length);
			}
		}

		private string Decrypt(byte[] data)
		{
			using (var aes = CreateAes())
			{
				return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
			}
		}
	}
}
