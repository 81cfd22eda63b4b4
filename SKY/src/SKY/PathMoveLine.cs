/*
 * Supplies float lerp and distance functions to PathMove.
 */
using UnityEngine;

namespace SKY
{
	public class PathMoveLine : PathMove<float>
	{
		public PathMoveLine()
		{
			_lerpHandle = Mathf.Lerp;
			_distanceHandle = distance;
		}

		/// <summary>
		/// Absolute difference, so from 2 to 5 gives 3.
		/// </summary>
		static float distance(float from, float t)
		{
			return Mathf.Abs(from - t);
		}
	}
}
