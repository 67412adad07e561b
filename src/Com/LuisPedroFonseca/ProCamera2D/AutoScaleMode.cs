using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	/// <summary>
	/// The pixel snappping modes.
	/// </summary>
	public enum AutoScaleMode
	{
		/// <summary>
		/// Rounding applied when snapping the scale to pixels.
		/// </summary>
		None,
		Floor,
		Ceil,
		Round
	}
}
