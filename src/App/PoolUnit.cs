/*
 * Base for pooled objects. Activation stores a completion callback and runs the Activated hook.
 * Invalidation runs Invalidated, then invokes that callback and clears it, so a second
 * Invalidation does not fire it again.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Utility;

namespace UnityGame.App
{
	public abstract class PoolUnit : MonoBehaviour , IPooler
	{
		private UnityAction	_Finished	= null;

		public	void Activation( UnityAction actFinished )
		{
			_Finished		= actFinished;
			Activated();
		}
		public void Invalidation()
		{
			Invalidated();

			if ( _Finished != null )	{ _Finished.Invoke(); }
			_Finished	= null;
		}

		protected virtual	void Activated()	{}
		protected virtual	void Invalidated()	{}
	}
}
