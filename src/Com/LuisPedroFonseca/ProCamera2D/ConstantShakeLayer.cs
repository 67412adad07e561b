/*
 * Serializable shake-layer settings: a frequency pair set by a min-max slider within 0.001–10, and
 * three amplitudes from 0 to 100.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [System.Serializable]
	public struct ConstantShakeLayer
	{
		[MinMaxSlider(0.001f, 10f)]
		public Vector2 Frequency;
		[Range(0f, 100f)]
		public float AmplitudeHorizontal;
		[Range(0f, 100f)]
		public float AmplitudeVertical;
		[Range(0f, 100f)]
		public float AmplitudeDepth;
	}
}
