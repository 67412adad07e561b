/*
 * Picks which axes are followed: both, only horizontal, or only vertical.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum FollowMode
	{
		BothAxis,
		HorizontalAxis,
		VerticalAxis
	}
}
