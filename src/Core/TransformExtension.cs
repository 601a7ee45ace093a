/*
 * Extension methods on Transform that overwrite or offset one or all three components of world
 * position, local position or local scale. Every method writes the new values into one private
 * static Vector3 and then assigns that vector to the matching Transform property. The cache
 * therefore holds only the last written value and means nothing between calls. Single-axis methods
 * copy the other two components from the current value, so those axes stay unchanged.
 */
using UnityEngine;

namespace UnityGame.Core
{
	//----------------------------------------------
	// Transform の拡張クラス
	//----------------------------------------------
	public static class TransformExtension
	{
		//------------------------------------------
		// キャッシュ
		//------------------------------------------
		private static Vector3 _Cache = default;

		//------------------------------------------
		// Transform の拡張クラス（グローバル座標）
		//------------------------------------------
		public static void SetPosition(this Transform transform, float x, float y, float z)  { _Cache.Set(x,              y,              z);              transform.position = _Cache; }
		/// <summary>
		/// Reads y and z from the current world position, so at (1, 2, 3) a call with x = 5 moves
		/// the transform to (5, 2, 3).
		/// </summary>
		public static void SetPositionX      (this Transform transform, float x)             { _Cache.Set(x,              transform.position.y, transform.position.z); transform.position = _Cache; }
		/// <summary>
		/// Setting the world position makes Unity recompute localPosition from the parent's
		/// transform.
		/// </summary>
		public static void SetPositionY      (this Transform transform, float y)             { _Cache.Set(transform.position.x, y,              transform.position.z); transform.position = _Cache; }
		public static void SetPositionZ      (this Transform transform, float z)             { _Cache.Set(transform.position.x, transform.position.y, z);              transform.position = _Cache; }
		/// <summary>
		/// Offsets all three axes at once: from (1, 2, 3), adding (1, 0, -1) gives (2, 2, 2).
		/// </summary>
		public static void AddPosition(this Transform transform, float x, float y, float z)  { _Cache.Set(transform.position.x + x, transform.position.y + y, transform.position.z + z); transform.position = _Cache; }
		/// <summary>
		/// Adds to x only and keeps the current y and z: from (1, 2, 3), an x of -4 gives (-3, 2,
		/// 3).
		/// </summary>
		public static void AddPositionX(this Transform transform, float x)                   { _Cache.Set(transform.position.x + x, transform.position.y,     transform.position.z    ); transform.position = _Cache; }
		public static void AddPositionY(this Transform transform, float y)                   { _Cache.Set(transform.position.x,     transform.position.y + y, transform.position.z    ); transform.position = _Cache; }
		public static void AddPositionZ(this Transform transform, float z)                   { _Cache.Set(transform.position.x,     transform.position.y,     transform.position.z + z); transform.position = _Cache; }

		//------------------------------------------
		// Transform の拡張クラス（ローカル座標）
		//------------------------------------------
		public static void SetLocalPosition(this Transform transform, float x, float y, float z) { _Cache.Set(x,              y,                   z);              transform.localPosition = _Cache; }
		/// <summary>
		/// Local variants act on localPosition, which is relative to the parent and equals the
		/// world position only when there is no parent.
		/// </summary>
		public static void SetLocalPositionX(this Transform transform, float x)                  { _Cache.Set(x,              transform.localPosition.y, transform.localPosition.z); transform.localPosition = _Cache; }
		public static void SetLocalPositionY(this Transform transform, float y)                  { _Cache.Set(transform.localPosition.x, y,              transform.localPosition.z); transform.localPosition = _Cache; }
		public static void SetLocalPositionZ(this Transform transform, float z)                  { _Cache.Set(transform.localPosition.x, transform.localPosition.y, z);              transform.localPosition = _Cache; }
		/// <summary>
		/// Offsets are in parent space: under an unrotated parent scaled by 2, adding 1 to local x
		/// moves the world position by 2 on that axis.
		/// </summary>
		public static void AddLocalPosition(this Transform transform, float x, float y, float z) { _Cache.Set(transform.localPosition.x + x, transform.localPosition.y + y, transform.localPosition.z + z); transform.localPosition = _Cache; }
		public static void AddLocalPositionX(this Transform transform, float x)                  { _Cache.Set(transform.localPosition.x + x, transform.localPosition.y,     transform.localPosition.z    ); transform.localPosition = _Cache; }
		public static void AddLocalPositionY(this Transform transform, float y)                  { _Cache.Set(transform.localPosition.x,     transform.localPosition.y + y, transform.localPosition.z    ); transform.localPosition = _Cache; }
		public static void AddLocalPositionZ(this Transform transform, float z)                  { _Cache.Set(transform.localPosition.x,     transform.localPosition.y,     transform.localPosition.z + z); transform.localPosition = _Cache; }

		//------------------------------------------
		// Transform の拡張クラス（ローカルスケール）
		//------------------------------------------
		public static void SetScale(this Transform transform, float x, float y, float z) { _Cache.Set(x,                       y,                     z);                     transform.localScale = _Cache; }
		/// <summary>
		/// Scale methods act on localScale, so the final world scale also depends on every parent's
		/// scale.
		/// </summary>
		public static void SetScaleX(this Transform transform, float x)                  { _Cache.Set(x,                       transform.localScale.y, transform.localScale.z); transform.localScale = _Cache; }
		public static void SetScaleY(this Transform transform, float y)                  { _Cache.Set(transform.localScale.x,  y,                     transform.localScale.z); transform.localScale = _Cache; }
		public static void SetScaleZ(this Transform transform, float z)                  { _Cache.Set(transform.localScale.x,  transform.localScale.y, z);                     transform.localScale = _Cache; }
		/// <summary>
		/// Adds to the scale rather than multiplying it: (2, 2, 1) plus (1, 1, 0) becomes (3, 3,
		/// 1), not double.
		/// </summary>
		public static void AddScale(this Transform transform, float x, float y, float z) { _Cache.Set(transform.localScale.x + x,transform.localScale.y + y,transform.localScale.z + z); transform.localScale = _Cache; }
		/// <summary>
		/// An offset that brings x to 0 flattens the object on that axis, and a negative result
		/// mirrors it.
		/// </summary>
		public static void AddScaleX(this Transform transform, float x)                  { _Cache.Set(transform.localScale.x + x,transform.localScale.y,    transform.localScale.z   ); transform.localScale = _Cache; }
		public static void AddScaleY(this Transform transform, float y)                  { _Cache.Set(transform.localScale.x,    transform.localScale.y + y,transform.localScale.z   ); transform.localScale = _Cache; }
		public static void AddScaleZ(this Transform transform, float z)                  { _Cache.Set(transform.localScale.x,    transform.localScale.y,    transform.localScale.z + z);transform.localScale = _Cache; }
	}
}
