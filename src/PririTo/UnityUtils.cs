/*
 * Null checks that also treat destroyed Unity objects as null, plus a random point helper.
 */
using System;
using UnityEngine;


namespace PririTo
{
	public static class UnityUtils
	{
		/// <summary>
		/// obj.Equals(null) is true for a destroyed UnityEngine.Object even while the reference
		/// itself is not null.
		/// </summary>
		public static bool NotNull(this System.Object obj)
		{
			return obj != null && !obj.Equals(null);
		}
		public static bool IsNull(this System.Object obj)
		{
			return obj == null || obj.Equals(null);
		}
		
		/// <summary>
		/// Picks x uniformly and solves for y, so the point lies on the circle in the XY plane but
		/// is not spread evenly by angle.
		/// </summary>
		public static Vector3 GetRandomPointOnCircle(float radius)
		{
			float x = UnityEngine.Random.Range(-radius, radius);
			float y = Mathf.Pow(radius * radius - x * x, 0.5f);
			if (UnityEngine.Random.Range(0, 2) != 0)
			{
				return new Vector3(x, y, 0);
			}
			else
			{
				return new Vector3(x, -y, 0);
			}
		}
	}
}
