/*
 * Lists three fitter modes: keep aspect ratio, fix width, or fix height.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum ContentFitterMode
	{
		AspectRatio,
		FixedWidth,
		FixedHeight
	}
}
