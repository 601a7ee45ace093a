/*
 * A pooled collectible coin. Each activation turns on its 2D physics, resets its height and
 * watches the player's position, returning itself to the pool once the player is more than ten
 * units past it. Game status events drive the same lifecycle: Cleanup returns an active coin,
 * GameOver stops the position watch and Continue restarts it. When a collider tagged Doll touches
 * it, the coin credits its amount, turns off its physics and flies to the HUD money display,
 * returning to the pool when that move finishes.
 */
using System;
using UnityEngine;
using UnityGame.Core;
using UniRx;

namespace UnityGame.App
{
	public class Money : PoolUnit , IMoney
	{
		private Rigidbody2D	_Rigid		= null;

		private const	float	DefaultPosY	= 2.0f;
		private const	float	RemoveDistance = -10.0f;

		private void	Awake()
		{
			_Rigid = GetComponent<Rigidbody2D>();
		}

		private void	Start()
		{
			var stream = GameController.Instance.StreamStatus;

			// The activeSelf filters make inactive coins waiting in the pool ignore status
			// changes.
			stream.Where( s => s == GameStatus.Cleanup ).Where( s => gameObject.activeSelf ).Subscribe( ( _ ) =>
			{
				Invalidation();
			} );
			stream.Where( s => gameObject.activeSelf ).Where( s => s == GameStatus.GameOver ).Subscribe( ( _ ) =>
			{
				DisposeStreamPosition();
			} );
			stream.Where( s => gameObject.activeSelf ).Where( s => s == GameStatus.Continue ).Subscribe( ( _ ) =>
			{
				SetStreamPosition();
			} );


		}

		private void	SetStreamPosition()
		{
			DisposeStreamPosition();
			// Disposing first means re-activation or Continue leaves only one watch. If no object
			// has the player tag, the field stays null and the coin is not removed by distance.
			// Example: a coin at x 5 and the player at x 15.5 give 5 - 15.5 = -10.5, which is
			// below -10, so the coin is invalidated.
			_StreamPosition		= GameObject.FindGameObjectWithTag( Tag.Player )?.GetComponentInChildren<IObservablePosition>().OnPosition().Where( pos => transform.position.x - pos.x < RemoveDistance ).Subscribe( ( pos ) =>
			{
				Invalidation();
			} );
			transform.SetPositionY(DefaultPosY);
		}
		private void	DisposeStreamPosition()
		{
			if ( _StreamPosition != null )
			{
				_StreamPosition.Dispose();
			}
			_StreamPosition	= null;
		}

		protected override void	Activated()
		{
			base.Activated();

			_Rigid.simulated	= true;
			SetStreamPosition();
		}
		protected override void	Invalidated()
		{
			base.Invalidated();

			if ( _StreamPosition != null )
			{
				_StreamPosition.Dispose();
				_StreamPosition	= null;
			}
			

			LeanTween.cancel( gameObject );
			transform.rotation	= Quaternion.identity;
		}

		private void OnTriggerEnter2D(Collider2D collision)
		{
			if ( !gameObject.activeSelf )	{ return; }
			// simulated is cleared on the first pickup, so further triggers during the fly-away
			// are ignored.
			if ( !_Rigid.simulated )		{ return; }
			if ( collision.CompareTag( Tag.Doll ) )
			{
				_Rigid.simulated	= false;

				GameController.Instance.AddMoney( _Amount );
				
				var uiMoney = GameObject.FindGameObjectWithTag( Tag.Hud.Money );
				// The rotation runs beside the 0.5 s move. Invalidated cancels every tween on this
				// object and resets the rotation, so the next use starts upright.
				LeanTween.rotateZ	( gameObject, -180.0f,AnimSec );


				const	float	Duration	= 0.5f;
				LeanTween.moveX( gameObject,	uiMoney.transform.position.x,	Duration ).setEaseLinear();
				LeanTween.moveY( gameObject,	uiMoney.transform.position.y,	Duration ).setEaseOutCubic().setOnComplete(Invalidation);
			}
		}
		public		const	float	AnimSec		= 0.5f;
		private		int	_Amount		= 0;
		private		IDisposable	_StreamPosition	= null;
		/// <summary>
		/// Sets the amount credited on pickup and the sprite shown by the first child
		/// SpriteRenderer.
		/// </summary>
		public	void	SetData(DataStage.MoneyData data)
		{
			_Amount		= data.Value;
			var sprite	= GetComponentInChildren<SpriteRenderer>();
			sprite.sprite	= data.Sprite;
		}
	}
}
