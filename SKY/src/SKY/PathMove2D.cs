/*
 * Supplies Vector2 interpolation and distance functions to the generic PathMove base.
 */
using UnityEngine;

namespace SKY
{
	public class PathMove2D : PathMove<Vector2>
	{
		public PathMove2D()
		{
			_lerpHandle = Vector2.Lerp;
			_distanceHandle = Vector2.Distance;
		}
	}
}
