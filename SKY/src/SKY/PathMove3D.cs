/*
 * Supplies Vector3 interpolation and distance functions to the generic PathMove base.
 */
using UnityEngine;

namespace SKY
{
	public class PathMove3D : PathMove<Vector3>
	{
		public PathMove3D()
		{
			_lerpHandle = Vector3.Lerp;
			_distanceHandle = Vector3.Distance;
		}
	}
}
