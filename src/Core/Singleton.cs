using UnityEngine;

namespace UnityGame.Core
{
	/// <summary>
	/// シングルトン
	/// The live object of type T (a subclass counts) is found when first asked for and kept until
	/// it is destroyed.
	/// </summary>
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _Instance;

		public static T Instance
		{
			get
			{
				// A destroyed instance compares equal to null, so the next live one is looked up.
				if (_Instance == null)
				{
					_Instance = (T)FindObjectOfType(typeof(T));
				}
				return _Instance;
			}
		}
	}
}
