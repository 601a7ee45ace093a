/*
 * Typed front end for SoundSystem. Each Bgm or Se value is cast to int and passed to the base
 * class's int-based call of the same name. A member's position in its enum is therefore the index
 * of its sound, so reordering or inserting members changes which sound plays.
 */
using UnityGame.Core;

namespace UnityGame.App
{
	public class SoundManager : SoundSystem
	{
		public	enum Bgm
		{
			Top,
			Game,
		}
	
		public	enum Se
		{
			Decide,
			Cancel,
			GameOver,
			Money,
			Footstep,
			Continue,
			Rankin,
			GimmickElectric,
			GimmickWind
		}
		
		/// <summary>
		/// The cast works only when the registered SoundSystem singleton is a SoundManager.
		/// </summary>
		public	static	SoundManager	Instance	=> (SoundManager)Singleton<SoundSystem>.Instance;
		/// <summary>
		/// These overrides only call the base implementation.
		/// </summary>
		protected	override	void	UpdateBgm()
		{
			base.UpdateBgm();
		}
		protected	override	void	UpdateSe()
		{
			base.UpdateSe();
		}

		public	void	PlayBgm( Bgm id , float time = 1.0f)
		{
			PlayBgm((int)id ,time );
		}
		public	void	StopBgm( Bgm id ,float time = 1.0f )
		{
			StopBgm((int)id , time);
		}

		/// <summary>
		/// Passes back the int returned by the base call.
		/// </summary>
		public	int	PlaySe( Se id )
		{
			return	PlaySe( (int)id );
		}
		public	void	StopSe( Se id , int index )
		{
			StopSe( (int)id ,index );
		}
		/// <summary>
		/// 特定のSEが流れているか
		/// </summary>
		/// <returns><c>true</c>, if playing se was ised, <c>false</c> otherwise.</returns>
		/// <param name="id">Identifier.</param>
		/// <param name="index">Index.</param>
		public	bool	IsPlayingSe( Se id , int index )
		{
			return	IsPlayingSe((int)id , index );
		}
	}
}
