/*
 * Holds four corner positions, top and bottom by left and right, as Vector3 values.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public struct RaycastOrigins
	{
		public Vector3 TopRight;
		public Vector3 TopLeft;
		public Vector3 BottomRight;
		public Vector3 BottomLeft;
	}
}
