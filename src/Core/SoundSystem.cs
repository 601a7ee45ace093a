using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.Core
{
	/// <summary>
	/// サウンド管理
	/// BGM and SE clips are tables whose index is the id; BGM fades in and out, SE plays on the
	/// first free channel.
	/// </summary>
	public abstract class SoundSystem : Singleton<SoundSystem>
	{
		[SerializeField] private List<AudioClip> _Bgm = new List<AudioClip>();
		[SerializeField] private List<AudioClip> _Se = new List<AudioClip>();
		[SerializeField] private int _SeChannel = 8;

		private AudioSource _BgmSource;
		private int _BgmId = -1;
		/// <summary> Volume change per second; positive fades in, negative fades out. </summary>
		private float _BgmFade;
		private AudioSource[] _SeSource;
		private int[] _SeId;
		private int _SeNext;

		//------------------------------------------
		// 初期
		//------------------------------------------
		protected virtual void Awake()
		{
			// Kept across scenes.
			DontDestroyOnLoad(gameObject);

			_BgmSource = gameObject.AddComponent<AudioSource>();
			_BgmSource.loop = true;

			_SeSource = new AudioSource[_SeChannel];
			_SeId = new int[_SeChannel];
			for (int i = 0; i < _SeChannel; i++)
			{
				_SeSource[i] = gameObject.AddComponent<AudioSource>();
				_SeId[i] = -1;
			}
		}

		private void Update()
		{
			UpdateBgm();
			UpdateSe();
		}

		//------------------------------------------
		// BGM
		//------------------------------------------
		/// <summary> BGM再生 (sec秒でフェードイン) </summary>
		public void PlayBgm(int id, float sec)
		{
			// The same BGM keeps playing where it is.
			if (_BgmId == id && _BgmSource.isPlaying)
			{
				return;
			}
			_BgmId = id;
			_BgmSource.clip = _Bgm[id];
			_BgmSource.volume = sec > 0 ? 0 : 1;
			_BgmFade = sec > 0 ? 1 / sec : 0;
			_BgmSource.Play();
		}

		/// <summary> BGM停止 (sec秒でフェードアウト) </summary>
		public void StopBgm(int id, float sec)
		{
			if (_BgmId != id)
			{
				return;
			}
			if (sec > 0)
			{
				_BgmFade = -_BgmSource.volume / sec;
				return;
			}
			_BgmSource.Stop();
			_BgmId = -1;
			_BgmFade = 0;
		}

		public void PauseBgm()
		{
			_BgmSource.Pause();
		}

		public void ResumeBgm()
		{
			_BgmSource.UnPause();
		}

		/// <summary>
		/// Fades run in real time, so a paused game (time scale 0) still finishes them.
		/// </summary>
		protected virtual void UpdateBgm()
		{
			if (_BgmFade == 0)
			{
				return;
			}
			_BgmSource.volume += _BgmFade * Time.unscaledDeltaTime;
			if (_BgmFade > 0 && _BgmSource.volume >= 1)
			{
				_BgmFade = 0;
			}
			else if (_BgmFade < 0 && _BgmSource.volume <= 0)
			{
				_BgmSource.Stop();
				_BgmId = -1;
				_BgmFade = 0;
			}
		}

		//------------------------------------------
		// SE
		//------------------------------------------
		/// <summary> SE再生 (再生したチャンネルを返す) </summary>
		public int PlaySe(int id)
		{
			// The first free channel, else the channels are reused in turn.
			var index = System.Array.FindIndex(_SeId, d => d < 0);
			if (index < 0)
			{
				index = _SeNext;
				_SeNext = (_SeNext + 1) % _SeChannel;
			}
			_SeId[index] = id;
			_SeSource[index].clip = _Se[id];
			_SeSource[index].Play();
			return index;
		}

		public void StopSe(int id, int index)
		{
			if (IsPlayingSe(id, index))
			{
				_SeSource[index].Stop();
				_SeId[index] = -1;
			}
		}

		public bool IsPlayingSe(int id, int index)
		{
			return index >= 0 && index < _SeChannel && _SeId[index] == id && _SeSource[index].isPlaying;
		}

		/// <summary> 終了したチャンネルを空ける </summary>
		protected virtual void UpdateSe()
		{
			for (int i = 0; i < _SeChannel; i++)
			{
				if (_SeId[i] >= 0 && !_SeSource[i].isPlaying)
				{
					_SeId[i] = -1;
				}
			}
		}

		/// <summary> ミュート設定 </summary>
		public void SetSoundSetting(bool mute)
		{
			_BgmSource.mute = mute;
			foreach (var se in _SeSource)
			{
				se.mute = mute;
			}
		}
	}
}
